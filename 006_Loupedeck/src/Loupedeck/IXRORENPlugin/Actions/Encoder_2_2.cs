/*
 * An Encoders action with tag LPDE_2_2, described as Right Encoder 2.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class Encoder_2_2 : Encoders
    {
        public Encoder_2_2() : base("LPDE_2_2",2,2) { }
    }
}
