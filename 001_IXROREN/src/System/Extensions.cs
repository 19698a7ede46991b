/*
 * Adds a case-insensitive membership test for sequences of strings.
 */
using System.Linq;

namespace System
{
    public static class Extensions
    {
        public static bool ContainsNoCase(this System.Collections.Generic.IEnumerable<string> list, string value)
        {
            // A matched null element also yields null, so searching for null always returns false.
            return list.FirstOrDefault(t => String.Compare(t, value, true) ==0) != null;
        }

    }
}
