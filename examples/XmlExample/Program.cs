/*
 * Turns each KEY=VALUE argument into an option, prints the list as XML, parses that XML into a new
 * list and prints each key's value read as string, int, double and bool; with no arguments it
 * prints usage and returns 2.
 */
using System;
using IXROREN.neXt.Interfaces;
using IXROREN.neXt.Xml;

namespace XmlExample
{
    /// <summary>
    /// XmlExample.exe KEY=VALUE ...: builds an option list, prints it as XML, reads it back and prints the typed values.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: XmlExample.exe KEY=VALUE ...");
                return 2;
            }

            var options = new SerializableList<SerializableOption>();
            foreach (string arg in args)
            {
                // Splitting at the first '=' only keeps any later ones in the value: A=b=c gives
                // key A and value b=c, and an argument with no '=' gets an empty value.
                string[] pair = arg.Split(new[] { '=' }, 2);
                options.SetOption(pair[0], pair.Length > 1 ? pair[1] : string.Empty);
            }

            string xml = options.SerializeObject(XmlSerilizationPurpose.Normal);
            Console.WriteLine(xml);

            var read = xml.DeserializeObject<SerializableList<SerializableOption>>();
            foreach (string key in read.Keys)
            {
                Console.WriteLine("{0}: string '{1}', int {2}, double {3}, bool {4}", key,
                    read.GetOption<string>(key), read.GetOption<int>(key), read.GetOption<double>(key), read.GetOption<bool>(key));
            }
            return 0;
        }
    }
}
