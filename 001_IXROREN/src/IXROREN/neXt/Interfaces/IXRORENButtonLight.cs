/*
 * Six button light states numbered 0 through 5, with OFF as the default zero value.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum IXRORENButtonLight
    {
        OFF=0,
        BUTTON_SHORT_ON=1,
        BUTTON_SHORT_OFF=2,
        BUTTON_LONG_ON=3,
        BUTTON_LONG_OFF=4,
        ON=5
    }
}
