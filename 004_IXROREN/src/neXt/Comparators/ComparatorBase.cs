using System;

namespace IXROREN.neXt.Comparators
{
    /// <summary>
    /// Base of the value comparators: holds the compare value(s) and tests a value against them.
    /// </summary>
    public abstract class ComparatorBase
    {
        protected IComparable compareValueLeft;
        protected IComparable compareValueRight;

        /// <summary>
        /// Sets the compare value; Range also takes the second bound.
        /// </summary>
        public void SetCompareValues(IComparable left, IComparable right = null)
        {
            compareValueLeft = left;
            compareValueRight = right;
        }

        public bool DoesMatch(IComparable testValue)
        {
            return DoesMatchImpl(testValue);
        }

        protected abstract bool DoesMatchImpl(IComparable testValue);
    }
}
