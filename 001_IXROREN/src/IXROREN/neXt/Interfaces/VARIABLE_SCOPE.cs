/*
 * Seven scopes with explicit values 0 to 6; SESSION is the default.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum VARIABLE_SCOPE
    {
        SESSION=0,
        PROFILE=1,
        GAUGE=2,
        DEVICE=3,
        EVENT=4,
        PRIVATE=5,
        DONOTUSE=6
    }
}
