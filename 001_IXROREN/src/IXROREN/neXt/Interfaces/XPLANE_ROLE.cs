/*
 * Four roles with uint as the underlying type, numbered 0 to 3, UNKOWN being zero.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum XPLANE_ROLE : uint {
        UNKOWN = 0,
        MASTER=1,
        VISUAL=2,
        IOS=3
    }
}
