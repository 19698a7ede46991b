/*
 * An Encoders action with tag LPDE_2_3, described as Right Encoder 3.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class Encoder_2_3 : Encoders
    {
        public Encoder_2_3() : base("LPDE_2_3",2,3) { }
    }
}
