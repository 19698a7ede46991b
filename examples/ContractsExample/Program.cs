/*
 * Builds a NetworkEvent from KEY, NAME and TRIGGER plus NAME=VALUE pairs, writes it to FILE, reads
 * it into a fresh instance, and prints that instance and the key macro converted from it.
 */
using System;
using System.IO;
using NetworkingDataContracts;

namespace ContractsExample
{
    /// <summary>
    /// ContractsExample.exe FILE KEY NAME TRIGGER [NAME=VALUE ...]: writes a NetworkEvent to FILE, reads it back and
    /// prints it with the key macro made from it.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: ContractsExample.exe FILE KEY NAME TRIGGER [NAME=VALUE ...]");
                return 2;
            }

            var written = new NetworkEvent(args[1], args[2], args[3]);
            for (int i = 4; i < args.Length; i++)
            {
                // Splits at the first '=' only, so "a=b=c" gives name "a" and value "b=c"; a pair
                // with no '=' gets an empty value.
                string[] pair = args[i].Split(new[] { '=' }, 2);
                written.AddData(pair[0], pair.Length > 1 ? pair[1] : string.Empty);
            }

            // File.Create overwrites an existing FILE.
            using (var file = File.Create(args[0]))
            {
                written.Serialize(file);
            }

            // Only the copy read back is printed, so the output shows what survived the stream.
            var read = new NetworkEvent();
            using (var file = File.OpenRead(args[0]))
            {
                read.Deserialize(file);
            }

            Console.WriteLine(read);
            // The NetworkEvent is converted to a NetworkKeyMacro by an implicit conversion.
            NetworkKeyMacro macro = read;
            Console.WriteLine("Key macro: keys {0}, duration {1}, pause {2}, repeat {3}, is pause {4}",
                string.Join(",", macro.Keys), macro.Duration, macro.Pause, macro.Repeat, macro.IsPause);
            return 0;
        }
    }
}
