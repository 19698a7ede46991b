/*
 * A TouchButtons action whose constructor passes the tag EGSD_1_3.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_1_3 : TouchButtons
    {
        public TouchButton_1_3() : base("EGSD_1_3") { }
    }
}
