/*
 * A TouchButtons action whose constructor passes the tag EGSD_2_3.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class TouchButton_2_3 : TouchButtons
    {
        public TouchButton_2_3() : base("EGSD_2_3") { }
    }
}
