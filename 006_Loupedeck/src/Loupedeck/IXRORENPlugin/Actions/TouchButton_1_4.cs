/*
 * A TouchButtons action whose constructor passes the tag EGSD_1_4.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_1_4 : TouchButtons
    {
        public TouchButton_1_4() : base("EGSD_1_4") { }
    }
}
