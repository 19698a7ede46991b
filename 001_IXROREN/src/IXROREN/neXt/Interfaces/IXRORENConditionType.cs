/*
 * Tells a condition from an event, with CONDITION as the zero default.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum IXRORENConditionType
    {
        CONDITION = 0,
        EVENT = 1
    }
}
