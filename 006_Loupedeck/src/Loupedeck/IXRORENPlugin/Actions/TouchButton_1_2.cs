/*
 * A TouchButtons action whose constructor passes the tag EGSD_1_2.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_1_2 : TouchButtons
    {
        public TouchButton_1_2() : base("EGSD_1_2") { }
    }
}
