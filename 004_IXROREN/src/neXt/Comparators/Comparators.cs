using System;

namespace IXROREN.neXt.Comparators
{
    public class ComparatorEqual : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testVal)
        {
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
            int result = compareValueLeft.CompareTo(testVal);
            int result2 = compareValueRight.CompareTo(testVal);
            if (compareValueLeft.CompareTo(compareValueRight)>=0)
            {
                return result>=0 && result2 <= 0;
            }
            else
            {
                return result <= 0 && result2>=0;
            }
        }
    }

    public class ComparatorAnyBitSet : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            ulong num = Convert.ToUInt64(compareValueLeft);
            ulong num2 = Convert.ToUInt64(testValue);
            return (num & num2) != 0;
        }
    }

    public class ComparatorMask : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            ulong num = Convert.ToUInt64(compareValueLeft);
            ulong num2 = Convert.ToUInt64(testValue);
            return (num & num2) == num;
        }
    }

    public class ComparatorIsBitSet : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            ulong num = 1ul << Convert.ToInt32(compareValueLeft);
            ulong num2 = Convert.ToUInt64(testValue);
            return (num & num2) == num;
        }
    }

    public class ComparatorIsBitNotSet : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            ulong num = 1ul << Convert.ToInt32(compareValueLeft);
            ulong num2 = Convert.ToUInt64(testValue);
            return (num & num2) != num;
        }
    }

    public class ComparatorNot : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            ulong num = Convert.ToUInt64(compareValueLeft);
            ulong num2 = Convert.ToUInt64(testValue);
            return !((num & num2) == num);
        }
    }

    public class ComparatorIgnore : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            return false;
        }

    }
    public class ComparatorAlways : ComparatorBase
    {
        protected override bool DoesMatchImpl(IComparable testValue)
        {
            return true;
        }
    }

}
