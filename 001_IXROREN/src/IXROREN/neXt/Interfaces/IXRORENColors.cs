/*
 * Three single-bit colors, plus blinking forms that add 0xF000; for example, GREENBLINK is 0xF001.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum IXRORENColors
    {
        OFF = 0,
        GREEN = 1,
        YELLOW = 2,
        RED = 4,
        GREENBLINK = 1 + 0xF000,
        YELLOWBLINK = 2 + 0xF000,
        REDBLINK = 4 + 0xF000,
    }
}
