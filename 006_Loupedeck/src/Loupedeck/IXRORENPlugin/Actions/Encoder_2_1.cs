/*
 * An Encoders action with tag LPDE_2_1, described as Right Encoder 1.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class Encoder_2_1 : Encoders
    {
        public Encoder_2_1() : base("LPDE_2_1",2,1) { }
    }
}
