/*
 * Loads the BridgeHelper exports, prints the count of installed simulations for MODE and each
 * one's name, location, DLL.XML and augment locations, then shows the warning. With INDEX given,
 * it runs AugmentDLLXML on that entry and prints its log.
 */
using System;
using System.Runtime.InteropServices;

namespace BridgeHelperExample
{
    /// <summary>
    /// Calls BridgeHelper as an installer does: BridgeHelperExample.exe MODE [INDEX]
    /// </summary>
    internal static class Program
    {
        private unsafe delegate void BstrExport(int index, IntPtr* rVal);

        /// <summary>
        /// The export writes a BSTR pointer into bstr; it is copied into a .NET string and then
        /// freed here, because the caller owns it.
        /// </summary>
        private static unsafe string Read(BstrExport export, int index)
        {
            IntPtr bstr;
            export(index, &bstr);
            string result = Marshal.PtrToStringBSTR(bstr);
            Marshal.FreeBSTR(bstr);
            return result;
        }

        private static unsafe int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int mode))
            {
                Console.Error.WriteLine("usage: BridgeHelperExample.exe MODE(0|1|2) [INDEX]");
                // Exit code 2 marks bad usage; success returns 0.
                return 2;
            }

            // MODE is passed through unchecked; the loop below asks for each index from 0 to count
            // minus 1.
            int count = BridgeHelper.BridgeHelper.GetNumInstalledSimulations(mode);
            Console.WriteLine("{0} simulation(s) found", count);
            for (int i = 0; i < count; i++)
            {
                Console.WriteLine("[{0}] {1}", i, Read(BridgeHelper.BridgeHelper.GetSimulationName, i));
                Console.WriteLine("    Location: {0}", Read(BridgeHelper.BridgeHelper.GetSimulationLocation, i));
                Console.WriteLine("    DLL.XML:  {0}", Read(BridgeHelper.BridgeHelper.GetSimulationDLLXMLLocation, i));
                Console.WriteLine("    Augment:  {0}", Read(BridgeHelper.BridgeHelper.GetSimulationAugmentLocation, i));
            }

            BridgeHelper.BridgeHelper.ShowSimulationWarning();

            // A second argument that is not a number is ignored, and only the listing is done.
            if (args.Length > 1 && int.TryParse(args[1], out int index))
            {
                Console.WriteLine("AugmentDLLXML({0}) = {1}", index, BridgeHelper.BridgeHelper.AugmentDLLXML(index));
                BridgeHelper.BridgeHelper.GetAugmentLog(out string log);
                Console.WriteLine(log);
            }
            return 0;
        }
    }
}
