/*
 * Creates a comparator by name through reflection, sets its compare values from the arguments and
 * prints whether the last argument matches.
 */
using System;
using System.Globalization;
using IXROREN.neXt.Comparators;

namespace ComparatorsExample
{
    /// <summary>
    /// ComparatorsExample.exe NAME COMPAREVALUE [SECONDVALUE] TESTVALUE, e.g. Range 10 0 5
    /// </summary>
    internal static class Program
    {
        // numbers compare as numbers, anything else as text
        private static IComparable Parse(string text) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? (IComparable)number : text;

        private static int Main(string[] args)
        {
            // With fewer than 3 arguments, or a NAME that does not match a class called
            // ComparatorNAME, the lookup yields null and usage is printed.
            Type type = args.Length >= 3 ? typeof(ComparatorBase).Assembly.GetType("IXROREN.neXt.Comparators.Comparator" + args[0]) : null;
            if (type == null)
            {
                Console.Error.WriteLine("usage: ComparatorsExample.exe NAME COMPAREVALUE [SECONDVALUE] TESTVALUE");
                Console.Error.WriteLine("NAME: Equal, Unequal, Less, LessOrEqual, Greater, GreaterOrEqual, Range, AnyBitSet, Mask, IsBitSet, IsBitNotSet, Not, StrEqual, StrUnequal, StrContains, StrNotContains, Ignore, Always");
                return 2;
            }

            // The comparator class needs a public parameterless constructor.
            var comparator = (ComparatorBase)Activator.CreateInstance(type);
            // The second compare value is taken only when there are 4 or more arguments; for
            // "Range 10 0 5" left is 10.0, right is 0.0 and the test value is 5.0.
            comparator.SetCompareValues(Parse(args[1]), args.Length > 3 ? Parse(args[2]) : null);
            // The test value is always the last argument, so with 3 arguments it follows
            // COMPAREVALUE directly.
            IComparable testValue = Parse(args[args.Length - 1]);
            Console.WriteLine("{0} {1} -> {2}", type.Name, testValue, comparator.DoesMatch(testValue) ? "match" : "no match");
            return 0;
        }
    }
}
