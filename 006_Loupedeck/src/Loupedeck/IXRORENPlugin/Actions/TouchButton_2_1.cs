/*
 * A TouchButtons action whose constructor passes the tag EGSD_2_1.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_2_1 : TouchButtons
    {
        public TouchButton_2_1() : base("EGSD_2_1") { }
    }
}
