/*
 * Four kinds of virtual joystick action, numbered implicitly 0 to 3.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum VirtualJoystickAction { VJOY_BUTTON, VJOY_AXIS, VJOY_DISCRETE_HAT,VJOY_CONTINUOUS_HAT }

}
