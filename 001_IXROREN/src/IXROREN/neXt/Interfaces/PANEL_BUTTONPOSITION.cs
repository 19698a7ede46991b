/*
 * Button placement where LAST is -1, FIRST is 0 and DROPDOWN is 1.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum PANEL_BUTTONPOSITION
    {
        FIRST = 0, LAST = -1, DROPDOWN = 1
    }

}
