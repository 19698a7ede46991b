/*
 * A TouchButtons action whose constructor passes the tag EGSD_1_1.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_1_1 : TouchButtons
    {
        public TouchButton_1_1() : base("EGSD_1_1") { }
    }
}
