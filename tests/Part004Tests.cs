/*
 * Tests each comparator rule on a fresh instance created by Match. Match sets the compare values
 * and then tests one value against them. The first argument is the left compare value, the second
 * the tested value, and the optional third the right bound used by the range rule. Expectations
 * read as "tested value compared with left value": with left 5, ComparatorLess matches a tested 4
 * and not 5.
 */
using System;
using IXROREN.neXt.Comparators;
using Xunit;

namespace Tests
{
    public class ComparatorTests
    {
        private static bool Match<T>(IComparable left, IComparable test, IComparable right = null) where T : ComparatorBase, new()
        {
            var comparator = new T();
            comparator.SetCompareValues(left, right);
            return comparator.DoesMatch(test);
        }

        [Fact]
        public void OrderRulesTestTheValueAgainstTheCompareValue()
        {
            Assert.True(Match<ComparatorEqual>(5, 5));
            Assert.False(Match<ComparatorEqual>(5, 6));
            Assert.True(Match<ComparatorUnequal>(5, 6));
            Assert.True(Match<ComparatorLess>(5, 4));
            Assert.False(Match<ComparatorLess>(5, 5));
            Assert.True(Match<ComparatorLessOrEqual>(5, 5));
            Assert.False(Match<ComparatorLessOrEqual>(5, 6));
            Assert.True(Match<ComparatorGreater>(5, 6));
            Assert.False(Match<ComparatorGreater>(5, 5));
            Assert.True(Match<ComparatorGreaterOrEqual>(5, 5));
            Assert.False(Match<ComparatorGreaterOrEqual>(5, 4));
        }

        [Fact]
        public void RangeTakesItsBoundsInEitherOrder()
        {
            // Both (0, 10) and (10, 0) are tried, so the range rule orders its bounds itself; 0.0
            // and 10.0 both match, so both ends are inclusive, while -1.0 and 10.5 fall outside.
            foreach (var (low, high) in new[] { (0.0, 10.0), (10.0, 0.0) })
            {
                Assert.True(Match<ComparatorRange>(low, 0.0, high));
                Assert.True(Match<ComparatorRange>(low, 5.0, high));
                Assert.True(Match<ComparatorRange>(low, 10.0, high));
                Assert.False(Match<ComparatorRange>(low, -1.0, high));
                Assert.False(Match<ComparatorRange>(low, 10.5, high));
            }
        }

        [Fact]
        public void BitRulesWorkOnNumbersOfAnyType()
        {
            // Left 6 has bits 1 and 2 set. The long 4 (bit 2) shares one of them, so AnyBitSet
            // matches; 9.0 (bits 0 and 3) shares none, so the rule works on any numeric type.
            Assert.True(Match<ComparatorAnyBitSet>(6, 4L));
            Assert.False(Match<ComparatorAnyBitSet>(6, 9.0));
            // The mask rule needs all bits of 6 set in the tested value: 7 & 6 = 6 matches, while
            // 4 & 6 = 4 does not.
            Assert.True(Match<ComparatorMask>(6, 7u));
            Assert.False(Match<ComparatorMask>(6, 4));
            // ComparatorNot gives the opposite: 4 lacks bit 1 of 6 and matches, while 14 & 6 = 6
            // has all of them and does not.
            Assert.True(Match<ComparatorNot>(6, 4));
            Assert.False(Match<ComparatorNot>(6, 14));
            // The left value is a bit index: bit 3 is 8, which 8 has set and 7 (bits 0 to 2) has
            // not.
            Assert.True(Match<ComparatorIsBitSet>(3, 8));
            Assert.False(Match<ComparatorIsBitSet>(3, 7));
            Assert.True(Match<ComparatorIsBitNotSet>(3, 7));
            Assert.False(Match<ComparatorIsBitNotSet>(3, 8.0));
        }

        [Fact]
        public void StringRulesCompareTheInvariantTextOfAnyValue()
        {
            // The tested value's invariant text is compared: 1.5 formats as "1.5", so "1,5" does
            // not match, and 42 equals "42".
            Assert.True(Match<ComparatorStrEqual>("1.5", 1.5));
            Assert.False(Match<ComparatorStrEqual>("1,5", 1.5));
            Assert.True(Match<ComparatorStrUnequal>("abc", "abd"));
            Assert.False(Match<ComparatorStrUnequal>(42, "42"));
            // Containment works on text: "1234" contains "23".
            Assert.True(Match<ComparatorStrContains>(23, 1234));
            Assert.False(Match<ComparatorStrContains>("X", "abc"));
            Assert.True(Match<ComparatorStrNotContains>("X", "abc"));
            Assert.False(Match<ComparatorStrNotContains>("b", "abc"));
        }

        [Fact]
        public void IgnoreNeverMatchesAndAlwaysAlwaysDoes()
        {
            // Ignore fails even on equal values, while Always matches unequal ones.
            Assert.False(Match<ComparatorIgnore>(1, 1));
            Assert.True(Match<ComparatorAlways>(1, 2));
        }
    }
}
