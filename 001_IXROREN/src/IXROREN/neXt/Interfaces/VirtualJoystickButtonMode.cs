/*
 * Seven button modes numbered implicitly from 0, with NONE as the default.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum VirtualJoystickButtonMode
    {
        NONE, PRESS, TRIGGER, RELEASE, PRESSANDRELEASE, RESPONSECURVE, CUSTOM
    }

}
