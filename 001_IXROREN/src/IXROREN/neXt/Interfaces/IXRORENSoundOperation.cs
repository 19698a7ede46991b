/*
 * Three sound actions numbered implicitly from 0: Play, Playloop, Stop.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum IXRORENSoundOperation
    {
        Play,
        Playloop,
        Stop
    }
}
