/*
 * A TouchButtons action whose constructor passes the tag EGSD_3_4.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_3_4 : TouchButtons
    {
        public TouchButton_3_4() : base("EGSD_3_4") { }
    }
}
