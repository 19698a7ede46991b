/*
 * Two-state value where ON is numeric 1 and OFF is 0.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum IXRORENBooleanValue
    {
        ON=1,
        OFF=0
    }
}
