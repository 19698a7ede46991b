/*
 * Defines the concrete matching rules built on ComparatorBase. Each class overrides DoesMatchImpl
 * to test one value against the configured compareValueLeft, and the range rule also uses
 * compareValueRight. Ordering rules call IComparable.CompareTo on the configured value. String
 * rules compare invariant-culture text. Bit rules convert both sides to ulong and work on masks.
 */
using System;

namespace IXROREN.neXt.Comparators
{
    public class ComparatorEqual : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
            // CompareTo runs on the configured value, so that value's type decides whether testVal
            // is accepted; an Int32 left value facing a string testVal makes Int32.CompareTo throw
            // ArgumentException.
            return compareValueLeft.CompareTo(testVal) == 0;
        }
    }

    public class ComparatorUnequal : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
            return compareValueLeft.CompareTo(testVal) != 0;
        }
    }

    public class ComparatorStrEqual : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
            // Invariant culture makes numbers render the same on every locale, so 1.5 becomes
            // "1.5" and not "1,5"; the string comparison is exact and case-sensitive.
            return Convert.ToString(testVal, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToString(compareValueLeft, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class ComparatorStrUnequal : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
            return Convert.ToString(testVal, System.Globalization.CultureInfo.InvariantCulture) != Convert.ToString(compareValueLeft, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class ComparatorStrContains : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
            // string.Contains is ordinal and case-sensitive; "Error 42" contains a configured
            // "42", and an empty configured text matches every value.
            return Convert.ToString(testVal, System.Globalization.CultureInfo.InvariantCulture).Contains(Convert.ToString(compareValueLeft, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public class ComparatorStrNotContains : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
            return !(Convert.ToString(testVal, System.Globalization.CultureInfo.InvariantCulture).Contains(Convert.ToString(compareValueLeft, System.Globalization.CultureInfo.InvariantCulture)));
        }
    }

    public class ComparatorLess : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            // The operands are reversed: the result is true when testValue is below the configured
            // value, e.g. left 10 and test 5 gives a positive CompareTo, so true.
            return compareValueLeft.CompareTo(testValue) > 0;
        }
    }

    public class ComparatorLessOrEqual : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
            return compareValueLeft.CompareTo(testVal) >= 0;
        }
    }

    public class ComparatorGreater : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
            // Reversed as well: left 10 and test 15 gives a negative CompareTo, so the tested
            // value is greater.
            return compareValueLeft.CompareTo(testVal) < 0;
        }
    }

    public class ComparatorGreaterOrEqual : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
            return compareValueLeft.CompareTo(testVal) <= 0;
        }
    }

    public class ComparatorRange : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
            int leftResult = compareValueLeft.CompareTo(testVal);
            int rightResult = compareValueRight.CompareTo(testVal);
            // The bounds are inclusive and may be given in either order; with left 2, right 8 and
            // test 5, the else branch sees -1 <= 0 and 1 >= 0, so true.
            if (compareValueLeft.CompareTo(compareValueRight)>=0)
            {
                return leftResult>=0 && rightResult <= 0;
            }
            else
            {
                return leftResult <= 0 && rightResult>=0;
            }
        }
    }

    public class ComparatorAnyBitSet : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            // Convert.ToUInt64 throws OverflowException for negative inputs; mask 6 and bits 4
            // share bit 2, so true.
            ulong mask = Convert.ToUInt64(compareValueLeft);
            ulong bits = Convert.ToUInt64(testValue);
            return (mask & bits) != 0;
        }
    }

    public class ComparatorMask : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            ulong mask = Convert.ToUInt64(compareValueLeft);
            ulong bits = Convert.ToUInt64(testValue);
            // Every mask bit must be present: mask 6 with bits 7 gives 6, true; bits 4 gives 4,
            // false.
            return (mask & bits) == mask;
        }
    }

    public class ComparatorIsBitSet : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            // Here the configured value is a bit index, so 3 becomes mask 8; a ulong shift uses
            // only the low six bits of the count, so 64 acts like 0.
            ulong mask = 1ul << Convert.ToInt32(compareValueLeft);
            ulong bits = Convert.ToUInt64(testValue);
            return (mask & bits) == mask;
        }
    }

    public class ComparatorIsBitNotSet : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            ulong mask = 1ul << Convert.ToInt32(compareValueLeft);
            ulong bits = Convert.ToUInt64(testValue);
            return (mask & bits) != mask;
        }
    }

    public class ComparatorNot : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            ulong mask = Convert.ToUInt64(compareValueLeft);
            ulong bits = Convert.ToUInt64(testValue);
            // This is the inverse of ComparatorMask and is true as soon as any mask bit is clear
            // in the tested value.
            return !((mask & bits) == mask);
        }
    }

    public class ComparatorIgnore : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            // Never matches, whatever the value.
            return false;
        }

    }
    public class ComparatorAlways : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            // Always matches, whatever the value.
            return true;
        }
    }

}
