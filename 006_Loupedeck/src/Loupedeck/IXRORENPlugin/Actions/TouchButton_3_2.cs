/*
 * A TouchButtons action whose constructor passes the tag EGSD_3_2.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_3_2 : TouchButtons
    {
        public TouchButton_3_2() : base("EGSD_3_2") { }
    }
}
