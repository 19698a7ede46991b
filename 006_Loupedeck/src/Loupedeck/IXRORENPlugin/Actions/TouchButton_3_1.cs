/*
 * A TouchButtons action whose constructor passes the tag EGSD_3_1.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_3_1 : TouchButtons
    {
        public TouchButton_3_1() : base("EGSD_3_1") { }
    }
}
