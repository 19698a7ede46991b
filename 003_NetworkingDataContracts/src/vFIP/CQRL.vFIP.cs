/*
 * Virtual device kinds, where CUSTOM = 99 leaves a gap after JOYSTICK = 5.
 */
namespace NetworkingDataContracts.vFIP
{
    public enum VirtualDeviceType
    {
        UNKNOWN = 0,
        FIP = 1,
        BIP = 2,
        RADIO = 3,
        MULTI = 4,
        JOYSTICK = 5,
        CUSTOM = 99,
    }
}
