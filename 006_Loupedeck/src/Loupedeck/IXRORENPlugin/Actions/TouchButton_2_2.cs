/*
 * A TouchButtons action whose constructor passes the tag EGSD_2_2.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_2_2 : TouchButtons
    {
        public TouchButton_2_2() : base("EGSD_2_2") { }
    }
}
