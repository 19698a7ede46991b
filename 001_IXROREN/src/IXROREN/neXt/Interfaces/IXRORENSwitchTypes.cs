/*
 * Switch kinds as distinct bits, with ZZ_HAS_MODE as a separate high bit.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum IXRORENSwitchTypes
    {
        UNKNOWN = 0,
        /// <summary>
        /// 0x10000001 is PUSHBUTTON_NOMODE plus the ZZ_HAS_MODE bit.
        /// </summary>
        PUSHBUTTON = 0x10000001,
        PUSHBUTTON_NOMODE =0x00000001,
        SWITCH = 0x00000002,
        ENCODER = 0x00000004,
        LED = 0x00000008,
        DISPLAY = 0x00000010,
        VALUESWITCH = 0x00000020,
        LED_3COL = 0x00000040,
        ZZ_HAS_MODE = 0x10000000
    }

}
