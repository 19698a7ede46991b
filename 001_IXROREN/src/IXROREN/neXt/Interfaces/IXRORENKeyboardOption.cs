/*
 * Three key actions; PRESSANDRELEASE is 0, so it is the default value.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum IXRORENKeyboardOption
    {
        PRESSANDRELEASE,
        PRESS,
        RELEASE
    }
}
