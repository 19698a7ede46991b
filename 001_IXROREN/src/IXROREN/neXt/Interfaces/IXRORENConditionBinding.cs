/*
 * Two ways of joining conditions; AND is 0, which makes it the default value.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum IXRORENConditionBinding
    {
        AND,
        OR
    }
}
