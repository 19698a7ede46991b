/*
 * An Encoders action with tag LPDE_1_1, described as Left Encoder 1.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class Encoder_1_1 : Encoders
    {
        public Encoder_1_1() : base("LPDE_1_1",1,1) { }
    }
}
