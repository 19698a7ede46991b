/*
 * An Encoders action with tag LPDE_1_3, described as Left Encoder 3.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class Encoder_1_3 : Encoders
    {
        public Encoder_1_3() : base("LPDE_1_3",1,3) { }
    }
}
