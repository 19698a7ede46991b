/*
 * Twenty comparison kinds with explicit numbers 0 to 19, so reordering members keeps each value.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum IXRORENEventValueComparator
    {
        Equals = 0,
        Unequal = 1,
        Less = 2,
        LessOrEqual = 3,
        Greater = 4,
        GreaterOrEqual = 5,
        Mask = 6,
        Not = 7,
        AnyBitSet =8,
        IsBitSet =9,
        IsBitNotSet = 10,
        Ignore = 11,
        Always = 12,
        Range = 13,
        StrEquals = 14,
        StrNotEquals = 15,
        StrContains = 16,
        StrNotContains = 17,
        /// <summary>
        /// NotRange takes 18 and comes after the string comparisons, not next to Range.
        /// </summary>
        NotRange = 18,
        None = 19
    }
}
