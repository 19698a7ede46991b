/*
 * Checks simulator detection, DLL.XML augmenting and registry settings against fakes: a temporary
 * folder tree, XDG folder variables pointing into it and a current-user registry key for Prepar3D
 * v5. xUnit makes a new BridgeHelperTests for each test, so the constructor lays out the Prepar3D
 * folder and key, and Dispose removes them along with the whole tree. Each test calls
 * GetNumInstalledSimulations before it passes index 0 to Name, GetSimulationDLLXMLLocation or
 * AugmentDLLXML, so index 0 is the simulator just counted.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BridgeHelper;
using IXROREN.neXt.Globals;
using IXROREN.neXt.Interfaces;
using Microsoft.Win32;
using Xunit;
using Bridge = BridgeHelper.BridgeHelper;

namespace Tests
{
    /// <summary>
    /// Simulator detection and DLL.XML augment, against simulators made up on disk and in Mono's registry.
    /// </summary>
    public class BridgeHelperTests : IDisposable
    {
        private const string P3DKey = @"SOFTWARE\Lockheed Martin\Prepar3D v5";
        /// <summary>
        /// Static, so all tests of the class share one folder per run; Dispose deletes it after
        /// each test, and the next constructor recreates it empty.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "ixroren-001-" + Guid.NewGuid().ToString("N"));
        private readonly string p3dDir = Path.Combine(Root, "P3D");

        static BridgeHelperTests()
        {
            // BridgeHelper reads these folders when it is first used
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "local"));
        }

        public BridgeHelperTests()
        {
            Directory.CreateDirectory(p3dDir);
            // The test assembly is copied in as Prepar3D.exe so that the folder named by AppPath
            // holds a file of that name; true lets it overwrite an earlier copy.
            File.Copy(typeof(BridgeHelperTests).Assembly.Location, Path.Combine(p3dDir, "Prepar3D.exe"), true);
            Registry.CurrentUser.CreateSubKey(P3DKey).SetValue("AppPath", p3dDir);
        }

        public void Dispose()
        {
            // False makes deleting a key that is already missing a no-op rather than an exception.
            Registry.CurrentUser.DeleteSubKeyTree(P3DKey, false);
            Directory.Delete(Root, true);
        }

        private static string MakeFile(string path, string content)
        {
            // Only the folder creation swaps backslashes for the platform separator, so a path
            // that the code under test returns with backslashes still gets its folders where '/'
            // is the separator.
            Directory.CreateDirectory(Path.GetDirectoryName(path.Replace('\\', Path.DirectorySeparatorChar)));
            File.WriteAllText(path, content);
            return path;
        }

        private static string Log()
        {
            Bridge.GetAugmentLog(out string log);
            return log;
        }

        private static unsafe string Name(int index)
        {
            IntPtr bstr;
            // GetSimulationName writes a BSTR pointer through the address of bstr, and
            // PtrToStringBSTR turns that pointer into a string.
            Bridge.GetSimulationName(index, &bstr);
            return Marshal.PtrToStringBSTR(bstr);
        }

        [Fact]
        public void DetectsP3DFromRegistryMsfsFromUserCfgAndXPlaneFromInstallFile()
        {
            Assert.Equal(1, Bridge.GetNumInstalledSimulations(0));
            Assert.Equal("Prepar3D v5.4.9.28482 (64-Bit)", Name(0));
            // With argument 1 the count is 0 until the UserCfg.opt below exists, and then 1, with
            // MSFS at index 0.
            Assert.Equal(0, Bridge.GetNumInstalledSimulations(1));

            string msfs = Path.Combine(Root, "config", "Microsoft Flight Simulator");
            // Its quoted InstalledPackagesPath becomes the package folder, and the last assertion
            // expects that folder's Community subfolder as the augment location.
            MakeFile(Path.Combine(msfs, "UserCfg.opt"), "InstalledPackagesPath \"/sims/MSFS Packages\"");
            Assert.Equal(1, Bridge.GetNumInstalledSimulations(1));
            Assert.Equal("MSFS 2020 (Steam)", Name(0));

            string xplane = Path.Combine(Root, "XPlane");
            MakeFile(Path.Combine(xplane, "x-plane.exe"), "");
            // X-Plane 12 is found through this install file under XDG_DATA_HOME; its trailing
            // newline does not stop the folder from being read.
            MakeFile(Path.Combine(Root, "local", "x-plane_install_12.txt"), xplane + Environment.NewLine);
            var sims = Bridge.GetSimulationInformations(true);
            Assert.Equal(new[] { SimulationTypes.MSFS, SimulationTypes.P3Dv5, SimulationTypes.XPLANE }, sims.Select(s => s.SimulationType).ToArray());
            Assert.True(Bridge.IsSimulationInstalled(SimulationTypes.XPLANE));
            Assert.Equal(new Version(5, 4, 9, 28482), Bridge.GetSimulationInformation(SimulationTypes.P3Dv5).Version);
            Assert.Equal(Path.Combine("/sims/MSFS Packages", "Community"), Bridge.GetSimulationInformation(SimulationTypes.MSFS).AugmentLocation);
        }

        private static string Augment(string dllXml)
        {
            Assert.Equal(1, Bridge.GetNumInstalledSimulations(2));
            string path = Bridge.GetSimulationDLLXMLLocation(0);
            // Null stands for no DLL.XML: only its folder is made, so AugmentDLLXML has to create
            // the file.
            if (dllXml != null)
            {
                MakeFile(path, dllXml);
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path.Replace('\\', Path.DirectorySeparatorChar)));
            }
            Assert.Equal(1, Bridge.AugmentDLLXML(0));
            return path;
        }

        /// <summary>
        /// Writes one Launch.Addon per path, so Doc("a.dll") holds &lt;Path&gt;a.dll&lt;/Path&gt;;
        /// the no-change test compares the file to this text character for character.
        /// </summary>
        private static string Doc(params string[] paths) =>
            "<SimBase.Document Type=\"Launch\" version=\"1,0\"><Descr>Launch</Descr>" +
            string.Concat(paths.Select(p => "<Launch.Addon><Name>x</Name><Path>" + p + "</Path></Launch.Addon>")) + "</SimBase.Document>";

        [Fact]
        public void AugmentAddsFixesAndRemovesBridgeEntriesAndKeepsOthers()
        {
            string path = Augment(null);
            Assert.Contains(@"<Path>modules\spdbridge64.dll</Path>", File.ReadAllText(path));

            // Of these four entries, the 64-bit bridge in the wrong folder is pointed to modules,
            // the 32-bit and bare spdbridge.dll entries are dropped and the other add-on stays;
            // the old text is kept in a .BEFORESPAD copy.
            path = Augment(Doc(@"other\spdbridge64.dll", @"modules\spdbridge32.dll", "spdbridge.dll", @"C:\addons\other.dll"));
            string written = File.ReadAllText(path);
            Assert.Contains(@"<Path>modules\spdbridge64.dll</Path>", written);
            Assert.DoesNotContain("spdbridge32", written);
            Assert.DoesNotContain("<Path>spdbridge.dll", written);
            Assert.Contains(@"<Path>C:\addons\other.dll</Path>", written);
            Assert.Contains("other\\spdbridge64.dll", File.ReadAllText(path + ".BEFORESPAD"));
            Assert.Contains("... Points to wrong Location. Fixing", Log());
        }

        [Fact]
        public void AugmentLeavesAFileThatNeedsNoChangeUntouched()
        {
            string path = Augment(Doc(@"modules\spdbridge64.dll"));
            Assert.Equal(Doc(@"modules\spdbridge64.dll"), File.ReadAllText(path));
            Assert.False(File.Exists(path + ".BEFORESPAD"));
            Assert.Contains("No changes to DLL.xml needed", Log());
        }

        [Fact]
        public void AugmentOfABrokenDllXmlReportsAndReturnsZero()
        {
            Assert.Equal(1, Bridge.GetNumInstalledSimulations(2));
            string path = MakeFile(Bridge.GetSimulationDLLXMLLocation(0), "<SimBase.Document><broken");
            // the stand-in MessageBox answers instead of throwing
            Assert.Equal(0, Bridge.AugmentDLLXML(0));
            Assert.Contains(path + " could not be parsed", Log());
            Assert.Equal("<SimBase.Document><broken", File.ReadAllText(path));
        }

        [Fact]
        public void AugmentOfMsfsGoesToTheCommunityPackage()
        {
            string msfs = Path.Combine(Root, "config", "Microsoft Flight Simulator 2024");
            // An unquoted path in the 2024 folder is also read, as the logged location shows, and
            // no Packages entry appears in the config folder.
            MakeFile(Path.Combine(msfs, "UserCfg.opt"), "InstalledPackagesPath /sims/p24");
            Assert.Equal(1, Bridge.GetNumInstalledSimulations(1));
            Assert.Equal(0, Bridge.AugmentDLLXML(0));
            Assert.Contains("Index 0 Location /sims/p24", Log());
            Assert.False(File.Exists(Path.Combine(msfs, "Packages")));
        }

        [Fact]
        public void SimPackageLocationReadsTheQuotedPathOrFallsBack()
        {
            string dir = Path.Combine(Root, "msfs");
            var sim = new SimulationInformation("MSFS", dir, Path.Combine(dir, "Packages"), new Version(), SimulationTypes.MSFS, true);
            Assert.Equal(Path.Combine(dir, "Packages"), sim.SimPackageLocation);
            // The key is found on the second line despite its lower-case i, and the value comes
            // back without its quotes.
            MakeFile(sim.SimObjectsCfgFile, "Version 1\ninstalledPackagesPath \"D:\\My Packages\"\n");
            Assert.Equal("D:\\My Packages", sim.SimPackageLocation);
            // With an equals sign the line is not taken, so the fallback comes back.
            MakeFile(sim.SimObjectsCfgFile, "InstalledPackagesPath=\"D:\\x\"\n");
            Assert.Equal(Path.Combine(dir, "Packages"), sim.SimPackageLocation);
            Assert.Equal(dir, new SimulationInformation("X", dir, "", new Version(), SimulationTypes.XPLANE, true).SimPackageLocation);
        }
    }

    public class RegistrySettingsTests
    {
        [Fact]
        public void SetGetEnumerateDeleteAndMissingDefaults()
        {
            string key = @"SOFTWARE\IXRORENTests\" + Guid.NewGuid().ToString("N");
            Assert.True(RegistrySettings.CreateRegistryKey(RegistryHive.CurrentUser, key));
            try
            {
                // Null asks whether the key exists; a value name asks whether that value exists,
                // matched without regard to case, as the later "name" check shows.
                Assert.True(RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, null, key));
                RegistrySettings.SetRegistryString(RegistryHive.CurrentUser, "Name", "neXt", key);
                RegistrySettings.SetRegistryBool(RegistryHive.CurrentUser, "Flag", true, key);
                RegistrySettings.SetRegistryInt(RegistryHive.CurrentUser, "Count", 42, key);

                Assert.Equal("neXt", RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "Name", key));
                Assert.True(RegistrySettings.GetRegistryBool(RegistryHive.CurrentUser, "Flag", key));
                // Integers come back as uint; a missing value gives uint.MaxValue.
                Assert.Equal(42u, RegistrySettings.GetRegistryInt(RegistryHive.CurrentUser, "Count", key));
                // Reading the integer 42 as a bool gives false, so a nonzero number is not read as
                // true here.
                Assert.False(RegistrySettings.GetRegistryBool(RegistryHive.CurrentUser, "Count", key));
                Assert.Equal(new[] { "Count", "Flag", "Name" }, RegistrySettings.EnumValues(RegistryHive.CurrentUser, key).OrderBy(x => x));
                Assert.True(RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, "name", key));

                RegistrySettings.DeleteRegistryValue(RegistryHive.CurrentUser, "Name", key);
                Assert.False(RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, "Name", key));
                Assert.Equal(string.Empty, RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "Name", key));
                Assert.Equal(uint.MaxValue, RegistrySettings.GetRegistryInt(RegistryHive.CurrentUser, "Missing", key));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\IXRORENTests");
            }

            string gone = key + @"\Gone";
            // The parent tree is gone, and the setter does not recreate it: the reads below find
            // no key and give an empty string, no names and false.
            RegistrySettings.SetRegistryString(RegistryHive.CurrentUser, "Name", "x", gone);
            Assert.False(RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, null, gone));
            Assert.Empty(RegistrySettings.EnumValues(RegistryHive.CurrentUser, gone));
            Assert.Equal(string.Empty, RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "Name", gone));
            Assert.False(RegistrySettings.GetRegistryBool(RegistryHive.CurrentUser, "Flag", gone));
        }
    }
}
