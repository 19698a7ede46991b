/*
 * An Encoders action with tag LPDE_1_2, described as Left Encoder 2.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class Encoder_1_2 : Encoders
    {
        public Encoder_1_2() : base("LPDE_1_2",1,2) { }
    }
}
