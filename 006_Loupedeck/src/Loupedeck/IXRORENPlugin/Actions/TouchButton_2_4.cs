/*
 * A TouchButtons action whose constructor passes the tag EGSD_2_4.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_2_4 : TouchButtons
    {
        public TouchButton_2_4() : base("EGSD_2_4") { }
    }
}
