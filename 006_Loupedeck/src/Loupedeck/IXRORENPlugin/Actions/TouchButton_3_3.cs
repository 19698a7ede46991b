/*
 * A TouchButtons action whose constructor passes the tag EGSD_3_3.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_3_3 : TouchButtons
    {
        public TouchButton_3_3() : base("EGSD_3_3") { }
    }
}
