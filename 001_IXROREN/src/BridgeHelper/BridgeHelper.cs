/*
 * Finds installed flight and driving simulators, keeps them in a static list, and edits the add-on
 * list of a chosen simulator so it loads the LVAR bridge DLL. A caller first runs a scan, either
 * GetNumInstalledSimulations with a mode or GetSimulationInformations. Each Detect method probes
 * registry keys or known folders, confirms that an executable or marker file exists, and appends
 * one SimulationInformation to the shared list. Every index-based export and AugmentDLLXML reads
 * an entry by its position in that list, so an index is only meaningful for the scan that filled
 * it. Detection and augmentation both write progress lines to a shared AugmentLog, which
 * GetAugmentLog returns as text.
 */
using Microsoft.Win32;
using IXROREN.neXt.Globals;
using IXROREN.neXt.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BridgeHelper
{
    /// <summary>
    /// Static so that the exported entry points share one simulation list, one warning and one log
    /// across calls. Callers must scan before asking for anything by index.
    /// </summary>
    public static class BridgeHelper
    {
        /// <summary>
        /// Store the detected Simulations ('static cache')
        /// </summary>
        static List<SimulationInformation> SimulationInformation = new List<SimulationInformation>();
        /// <summary>
        /// Stores WarnText if any (Display in batch if found)
        /// </summary>
        static string SimulationWarning = string.Empty;
        /// <summary>
        /// Collects every existence check, detection error and augmentation step. Nothing in this
        /// class clears it, so its text grows across repeated scans and augment runs.
        /// </summary>
        static AugmentLogProxy AugmentLog = new AugmentLogProxy();
        /// <summary>
        /// The roaming AppData folder, read once when the type is initialised. FSX and Prepar3D
        /// DLL.XML paths are built under it.
        /// </summary>
        private static string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.None);

        #region Externals
        /// <summary>
        /// Native Win32 message box. An options value of 0 shows only an OK button, and hWnd zero
        /// gives the box no owner window.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int MessageBox(IntPtr hWnd, string text, string caption, int options);
        #endregion

        #region DLLExports
        /// <summary>
        /// Returns the Name of the Simulation by cached Index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="rVal"></param>
        public static unsafe void GetSimulationName(int index, IntPtr* rVal)
        {
            // The index is only checked against the upper bound. For example, index 5 with 3
            // cached entries returns the text "SimName Error 5,3" instead of throwing, so the
            // caller always gets a string back.
            string tmp = (index < SimulationInformation.Count) ? SimulationInformation[index].Name : string.Format("SimName Error {0},{1}", index, SimulationInformation.Count);
            // The result goes back as a BSTR allocated in unmanaged memory by
            // Marshal.StringToBSTR, and the caller that receives *rVal is responsible for freeing
            // it.
            System.Diagnostics.Trace.WriteLine(tmp);
            *rVal = Marshal.StringToBSTR(tmp);
        }

        /// <summary>
        /// Return the Root folder of the Simulation (for display) by cached Index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="rVal"></param>
        public static unsafe void GetSimulationLocation(int index, IntPtr* rVal)
        {
            // Same bounds rule and BSTR ownership as GetSimulationName, but it returns the
            // Location field, meaning the install or root folder recorded at detection.
            string tmp = (index < SimulationInformation.Count) ? SimulationInformation[index].Location : string.Format("Location Error {0},{1}",index, SimulationInformation.Count);
            System.Diagnostics.Trace.WriteLine(tmp);
            *rVal = Marshal.StringToBSTR(tmp);
        }

        /// <summary>
        /// Returns the path to the DLL.XML of a Simulation (by chached index)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="rVal"></param>
        public static unsafe void GetSimulationDLLXMLLocation(int index, IntPtr* rVal)
        {
            // For X-Plane this DLLXMLLocation holds the path to the plugin's win.xpl rather than
            // an XML file, because DetectXPlane stores it in that slot.
            string tmp = (index < SimulationInformation.Count) ? SimulationInformation[index].DLLXMLLocation :  string.Format("DLL Error {0},{1}", index, SimulationInformation.Count);
            System.Diagnostics.Trace.WriteLine(tmp);
            *rVal = Marshal.StringToBSTR(tmp);
        }
        /// <summary>
        /// Return the path the the 'Augment' Directory of a simulation
        /// </summary>
        /// <param name="index"></param>
        /// <param name="rVal"></param>
        public static unsafe void GetSimulationAugmentLocation(int index, IntPtr* rVal)
        {
            // X-Plane Augment Plugin is in Resource/Plugins
            string tmp = (index < SimulationInformation.Count) ? SimulationInformation[index].AugmentLocation : string.Format("DLL Error {0},{1}", index, SimulationInformation.Count);
            // The out-of-range text reuses the "DLL Error" prefix, so a caller can't tell from the
            // message alone which getter failed.
            System.Diagnostics.Trace.WriteLine(tmp);
            *rVal = Marshal.StringToBSTR(tmp);
        }

        /// <summary>
        /// Display a possible warning during detection (i.e. To early FSX Version etc.)
        /// </summary>
        public static void ShowSimulationWarning()
        {
            // Only DetectFSX writes this text, and only for the single FSX version it checks for.
            // With no warning pending, nothing is shown.
            if (!string.IsNullOrEmpty(SimulationWarning))
            {
                MessageBox(IntPtr.Zero, SimulationWarning, "Warning", 0x0);
            }
        }
        /// <summary>
        /// Detect (and cache) the simulations
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static int GetNumInstalledSimulations(int mode)
        {
            // Clearing first means that every index handed out by an earlier scan is invalid once
            // this runs. The new indices follow the order of the Detect calls below.
            SimulationInformation.Clear();
            // Mode 0 scans the FSX family plus Prepar3D, mode 1 scans only MSFS 2020 and 2024, and
            // mode 2 scans only Prepar3D. Any other value leaves the list empty and returns 0. For
            // example, mode 0 on a machine with FSX SE and Prepar3D v5 gives index 0 to FSX SE and
            // index 1 to v5.
            switch (mode)
            {
                // Only this mode calls DetectFSX, which resets SimulationWarning. In modes 1 and 2
                // the warning keeps whatever an earlier scan left in it.
                case 0:
                    DetectFSXSE();
                    DetectFSX();
                    DetectFSW();
                    DetectPrepar3Dv6();
                    DetectPrepar3Dv5();
                    DetectPrepar3Dv4();
                    DetectPrepar3Dv3();
                    DetectPrepar3Dv2();
                    break;
                // MSFS entries found here go to InstallCommunityPackage when augmented, because
                // IsMSFS is true for them.
                case 1:
                    DetectMSFS2020();
                    DetectMSFS2024();
                    break;
                // Prepar3D is probed newest first, so the newer versions get the lower indices.
                case 2:
                    DetectPrepar3Dv6();
                    DetectPrepar3Dv5();
                    DetectPrepar3Dv4();
                    DetectPrepar3Dv3();
                    DetectPrepar3Dv2();
                    break;
            }
           

            // The count returned is the exclusive upper bound for every index-based call that
            // follows.
            System.Diagnostics.Trace.WriteLine(string.Format("NumSims = {0}", SimulationInformation.Count));
            return SimulationInformation.Count;
        }

        /// <summary>
        /// The AnsiBStr attribute marshals the managed string to the native caller as an ANSI BSTR.
        /// It contains every line logged since the process loaded this class.
        /// </summary>
        public static void GetAugmentLog([MarshalAs(UnmanagedType.AnsiBStr)] out string strout)
        {
            strout = AugmentLog.ToString();
        }


        #endregion DLLExports

        #region AugmentDLLXML
        /// <summary>
        /// Augment the DLL.XML File  (by cached index)
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static int AugmentDLLXML(int index)
        {
            // Every failure inside this block, including the ArgumentExceptions rethrown by the
            // inner catches, ends up in the outer catch. That catch logs it, shows it in a message
            // box and returns 0.
            try
            {
                // MSFS DOES NOT HAVE A DLL.XML 
                // Deploy Community Package File instead
                if (IsMSFS(index))
                {
                    // MSFS has no DLL.XML, so the whole XML path is skipped and the
                    // community-package result is returned instead.
                    return InstallCommunityPackage(index);
                }

                //read 64-Bit flag
                bool Is64 = (Is64Bit(index) == 1);

                // Install spdbridge
                bool bChanged = false;
                string dllxmlPath = string.Empty;
                string docPath = string.Empty;

                // These managed overloads index the list directly, so an out-of-range index throws
                // and is reported by the outer catch rather than producing error text.
                dllxmlPath = GetSimulationDLLXMLLocation(index);
                docPath = GetSimulationLocation(index);

                // A missing DLL.XML path or root folder means there is nothing to edit. The call
                // returns 0 without showing a message box.
                if (string.IsNullOrEmpty(dllxmlPath) || string.IsNullOrEmpty(docPath))
                {
                    AugmentLog.AppendLine("d/sPath empty! '" + dllxmlPath + "' '" + docPath + "'");
                    return 0;
                }

                // Stays null until the existing file is parsed or a fresh object is created. The
                // code below assumes one of the two branches assigned it.
                SimBase simulation = null;
                AugmentLog.AppendLine(string.Format("Augmenting {0} (64-Bit = {1})", dllxmlPath, Is64));

                // Load Original DLL.XML
                if (File.Exists(dllxmlPath))
                {
                    // A parse failure stops the augmentation, which prevents a DLL.XML the
                    // serializer cannot read from being overwritten with a partial add-on list.
                    try
                    {
                        // The XmlSerializer maps the DLL.XML elements onto SimBase and its Addons
                        // list.
                        XmlSerializer read = new XmlSerializer(typeof(SimBase));

                        using (StreamReader sr = new StreamReader(dllxmlPath))
                        {
                            simulation = (SimBase)read.Deserialize(sr);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged here with the file name and then rethrown, so the outer catch
                        // adds a second log line and shows the message box.
                        AugmentLog.AppendLine(string.Format("{0} could not be parsed: {1}", dllxmlPath, ex.Message));
                        throw new ArgumentException(string.Format("{0} could not be parsed: {1}", dllxmlPath, ex.Message));
                    }
                }
                else
                {
                    // With no DLL.XML on disk, the code starts from an empty SimBase. The bridge
                    // entry is then added below and the file is created on save.
                    simulation = new SimBase();
                }

                // Remove Entries without Path ;-(
                simulation.Addons.RemoveAll(ti => string.IsNullOrEmpty(ti.Path));


                // The count logged here is taken after empty-path entries were removed. Removing
                // those entries does not set bChanged on its own, so they only drop out of the
                // file when another change forces a save.
                AugmentLog.AppendLine("Checking Addons " + dllxmlPath + " (ct = "+ simulation.Addons.Count.ToString()  +")" );
                bool bIXRORENFound = false;
                // ToList iterates over a snapshot, which is why the loop body can call
                // simulation.Addons.Remove on the live list without breaking the enumeration.
                foreach (var addon in simulation.Addons.ToList())
                {
                    if (string.IsNullOrEmpty(addon.Path))
                    {
                        continue;
                    }

                    // Relative add-on paths are resolved against the simulator root. For example,
                    // "modules\spdbridge32.dll" with docPath "C:\FSX" becomes
                    // "C:\FSX\modules\spdbridge32.dll".
                    string addonPath = addon.Path;
                    if (!Path.IsPathRooted(addonPath))
                    {
                        addonPath = Path.Combine(docPath, addonPath);
                    }
                    // A missing add-on file only affects logging. Disabled entries are skipped,
                    // and enabled ones still go through the bridge-name checks below.
                    if (!CheckFileExists(addonPath))
                    {
                        // IsDisabled entries whose file is gone are left in the list untouched,
                        // and no further checks are made for them.
                        if (addon.IsDisabled)
                        {
                            AugmentLog.AppendLine(string.Format("WARN: Addon {0} does not exist, but is disabled anyway", addonPath));
                            continue;
                        }

                        AugmentLog.AppendLine(string.Format("WARN: Addon {0} does not exist!", addonPath));
                    }

                    // File names are compared in lower invariant case, so "SPDBRIDGE.DLL" also
                    // matches. Any entry for this DLL name is always removed, whatever the
                    // bitness.
                    if (Path.GetFileName(addonPath).ToLowerInvariant() == "spdbridge.dll")
                    {
                        AugmentLog.AppendLine("IXROREN.neXt LVAR Bridge found (Old version)... removing");
                        simulation.Addons.Remove(addon);
                        bChanged = true;
                        continue;
                    }

                    // A 32-bit bridge entry is kept only for a 32-bit simulator, and its path is
                    // then normalised.
                    if (Path.GetFileName(addonPath).ToLowerInvariant() == "spdbridge32.dll")
                    {
                        AugmentLog.AppendLine("IXROREN.neXt LVAR Bridge (32-Bit) found.");
                        // On a 64-bit simulator the 32-bit entry is dropped. bIXRORENFound stays
                        // false, so the 64-bit entry is added after the loop.
                        if (Is64)
                        {
                            AugmentLog.AppendLine("Removing becuase we are 64-bit!");
                            simulation.Addons.Remove(addon);
                            bChanged = true;
                            continue;
                        }

                        // DLL.xml has to have Modules\ + our DLL
                        if (string.Compare(addonPath, Path.Combine(docPath, @"modules\spdbridge32.dll"), true) != 0)
                        {
                            // The comparison above ignores case and uses the resolved full path.
                            // So "C:\FSX\Modules\SPDBRIDGE32.DLL" passes, while any other folder
                            // gets rewritten.
                            AugmentLog.AppendLine("... Points to wrong Location. Fixing");
                            // The stored path is relative, so the simulator resolves it against
                            // its own root folder.
                            addon.Path = "modules\\spdbridge32.dll";
                            bChanged = true;
                        }

                        // Marks the bridge as present so that no duplicate entry is appended after
                        // the loop.
                        bIXRORENFound = true;

                        continue;
                    }

                    // Mirror of the 32-bit case: a 64-bit bridge entry survives only when the
                    // simulator is 64-bit.
                    if (Path.GetFileName(addonPath).ToLowerInvariant() == "spdbridge64.dll")
                    {
                        AugmentLog.AppendLine("IXROREN.neXt LVAR Bridge (64-Bit) found.");
                        if (!Is64)
                        {
                            AugmentLog.AppendLine("Removing because we are 32-bit!");
                            simulation.Addons.Remove(addon);
                            bChanged = true;
                            continue;
                        }

                        // DLL.xml has to have Modules\ + our DLL
                        if (string.Compare(addonPath, Path.Combine(docPath, @"modules\spdbridge64.dll"), true) != 0)
                        {
                            AugmentLog.AppendLine("... Points to wrong Location. Fixing");
                            // The path is rewritten to the relative modules location, matching
                            // what the add step below would write.
                            addon.Path = "modules\\spdbridge64.dll";
                            bChanged = true;
                        }

                        bIXRORENFound = true;

                        continue;
                    }
                }

                // Reached when no matching bridge entry survived the loop, for example when the
                // file was new, held only the old spdbridge.dll, or held the wrong bitness.
                if (!bIXRORENFound)
                {
                    AugmentLog.AppendLine("Adding IXROREN.neXt LVAR Bridge entry " + (Is64 ? "(64-Bit)":"(32-Bit)"));
                    // The DLL name is chosen by the cached Is64Bit flag. For example, Prepar3D v5
                    // gets spdbridge64.dll and Prepar3D v3 gets spdbridge32.dll.
                    simulation.Addons.Add(new Addon { Name = "IXROREN.neXt LVAR Bridge", Path = Is64 ? "modules\\spdbridge64.dll" : "modules\\spdbridge32.dll" });
                    bChanged = true;
                }

                // The file is only rewritten, and the backup only made, when something was
                // removed, relocated or added.
                if (bChanged)
                {
                    AugmentLog.AppendLine("Saving new DLL.XML to " + dllxmlPath);
                    try
                    {
                        // A write failure anywhere in this block is logged and rethrown as an
                        // ArgumentException, which the outer catch turns into a 0 return.
                        XmlSerializer write = new XmlSerializer(typeof(SimBase));

                        // Backup the original DLL.XML
                        try
                        {
                            // Only one backup is kept. An older .BEFORESPAD is deleted so that
                            // File.Move doesn't fail on an existing target.
                            if (File.Exists(dllxmlPath + ".BEFORESPAD")) File.Delete(dllxmlPath + ".BEFORESPAD");
                            // After the move the original name no longer exists, so WriteAllBytes
                            // below creates the file fresh.
                            File.Move(dllxmlPath, dllxmlPath + ".BEFORESPAD");
                        }
                        catch (Exception ex)
                        {
                            // A backup failure is logged and the save continues anyway.
                            AugmentLog.AppendLine(string.Format("No backupcoy could be created of {0}: {1}", dllxmlPath, ex.Message));
                        }

                        // Serialising into memory first means the target file is only touched by
                        // one WriteAllBytes call once the XML is complete.
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // The output is encoded in code page 1252, indented, and starts with
                            // an XML declaration that names that encoding.
                            using (var textWriter = XmlWriter.Create(ms, new XmlWriterSettings()
                            {
                                Encoding = Encoding.GetEncoding(1252),
                                Indent = true,
                                NewLineOnAttributes = false,
                                NamespaceHandling = NamespaceHandling.OmitDuplicates,
                                Async = false,
                                OmitXmlDeclaration = false

                            }))
                            {
                                // Mapping the empty prefix to the empty namespace stops
                                // XmlSerializer from adding its default xsi and xsd namespace
                                // declarations to the root element.
                                XmlSerializerNamespaces noNamespace = new XmlSerializerNamespaces();
                                noNamespace.Add("", "");
                                write.Serialize(textWriter, simulation, noNamespace);
                            }

                            // The writer is disposed at the end of its using block, which flushes
                            // all XML into the stream before ToArray copies it.
                            File.WriteAllBytes(dllxmlPath, ms.ToArray());
                        }
                    }
                    catch (Exception ex)
                    {
                        // This covers serializer creation, serialisation and the final write. The
                        // backup step has its own catch.
                        AugmentLog.AppendLine(string.Format("{0} could not be written: {1}", dllxmlPath, ex.Message));
                        throw new ArgumentException(string.Format("{0} could not be written: {1}", dllxmlPath, ex.Message));
                    }
                }
                else
                {
                    // Returns 1 as well, so success means "bridge entry correct", not "file
                    // written".
                    AugmentLog.AppendLine("No changes to DLL.xml needed. Leaving it untouched.");
                }
            }
            catch (Exception ex)
            {
                // ex.ToString adds the stack trace to the log, while the message box shows only
                // the message.
                AugmentLog.AppendLine("Exception '" + ex.Message + "' : " + ex.ToString());
                // The box is modal, so the call blocks until the user closes it, and only then
                // returns 0.
                MessageBox(IntPtr.Zero, ex.Message, "BrdigerHelper-Error", 0x0);
                return 0;
            }

            // Returns 1 when the DLL.XML already held a correct entry or was written successfully.
            return 1;
        }
        #endregion
        #region AugmentRessources
        /// <summary>
        /// Direct indexing with no bounds text, unlike the exported overload with the same name, so
        /// a bad index throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetSimulationLocation(int index)
        {
            return SimulationInformation[index].Location;
        }
        /// <summary>
        /// Same direct indexing as GetSimulationLocation(int). The result may be a path to a file
        /// that does not exist yet.
        /// </summary>
        public static string GetSimulationDLLXMLLocation(int index)
        {
            return SimulationInformation[index].DLLXMLLocation;
        }
        /// <summary>
        /// Returns 1 or 0 rather than bool, matching how AugmentDLLXML compares it with 1.
        /// </summary>
        public static int Is64Bit(int index)
        {
            return SimulationInformation[index].Is64Bit ? 1 : 0;
        }

        /// <summary>
        /// Both MSFS 2020 and 2024 count as MSFS, so both take the community-package path in
        /// AugmentDLLXML.
        /// </summary>
        public static bool IsMSFS(int index)
        {
            return (SimulationInformation[index].SimulationType == SimulationTypes.MSFS || SimulationInformation[index].SimulationType == SimulationTypes.MSFS24);
        }
        #endregion
        #region Privates
        /// <summary>
        /// Public Sim Information polling for use from WPF
        /// </summary>
        /// <param name="simType"></param>
        /// <returns>true,false</returns>
        public static bool IsSimulationInstalled(SimulationTypes simType)
        {
            // A full scan, including X-Plane and Steam, runs only when the list is empty. If an
            // earlier mode-based scan filled it, that subset is searched as it stands.
            if (SimulationInformation.Count == 0)
            {
                GetSimulationInformations(true);
            }

            // True when any entry has the type, so multiple MSFS variants of one type still give a
            // single true.
            return SimulationInformation.Any(x => x.SimulationType == simType);
        }

        /// <summary>
        /// Forces a full rescan including non-FSX titles, replacing the list and invalidating any
        /// previously returned indices.
        /// </summary>
        public static void Scan()
        {
           GetSimulationInformations(true);
        }

        /// <summary>
        /// Runs the lazy full scan only when the list is empty. The index is then used unchecked,
        /// so a value outside the list throws.
        /// </summary>
        public static SimulationInformation GetSimulationInformationByIndex(int index)
        {
            if (SimulationInformation.Count == 0)
            {
                GetSimulationInformations(true);
            }

            // Returns the cached object itself, so changes made by the caller are visible through
            // later index lookups.
            return SimulationInformation[index];
        }
        /// <summary>
        /// Public Sim Information polling for use from WPF
        /// </summary>
        /// <param name="simType"></param>
        /// <returns>true,false</returns>
        public static SimulationInformation GetSimulationInformation(SimulationTypes simType)
        {
            // We need to get the information first (even we paas FSX only!)
            if (SimulationInformation.Count == 0)
            {
                // This lazy scan covers every simulator type, not just the one asked for.
                GetSimulationInformations(true);
            }

            // Returns the first match in detection order, or null when none is found. For MSFS,
            // the store variant comes before Steam and boxed.
            return SimulationInformation.FirstOrDefault(x => x.SimulationType == simType);
        }

    

        /// <summary>
        /// Public Sim Information polling for use from WPF
        /// </summary>
        /// <param name="getNonFsx"></param>
        /// <returns></returns>
        public static List<SimulationInformation> GetSimulationInformations(bool getNonFsx = false)
        {
            // A thrown exception stops the remaining detectors, but whatever was already appended
            // is kept and returned.
            try
            {
                // All detectors append, so clearing here prevents duplicates when a scan is
                // repeated.
                SimulationInformation.Clear();

                DetectFSXSE();
                DetectFSX();
                DetectFSW();
                DetectMSFS2020();
                DetectMSFS2024();

                DetectPrepar3Dv6();
                DetectPrepar3Dv5();
                DetectPrepar3Dv4();
                DetectPrepar3Dv3();
                DetectPrepar3Dv2();

                // Without the flag, X-Plane and the Steam titles are left out, so callers using
                // the default get only the Microsoft and Prepar3D simulators.
                if (getNonFsx)
                {
                    DetectXPlane();
                    DetectSteamGames();
                }
            }
            catch (Exception)
            {
            }

            // ToList returns a new list, so callers can't add entries to or remove them from the
            // internal cache through it, although the entries themselves are shared.
            return SimulationInformation.ToList();
        }

        // MSFS have no DLL.XML, so we install a CommunityFile Instead!
        private static int InstallCommunityPackage(int index)
        {
            // May trigger a full rescan if the cache was empty, which would also renumber the
            // entries.
            SimulationInformation sim = GetSimulationInformationByIndex(index);
            if (sim == null || !sim.IsMSFS)
            {
                AugmentLog.AppendLine(string.Format("Index {0} is not a MSFS Type!", index));
                return 0;
            }

            // Logs the package folder of the selected MSFS entry.
            AugmentLog.AppendLine(string.Format("Index {0} Location {1}", index, sim.SimPackageLocation));

            return 0;
        }

        /// <summary>
        /// Check for X-Plane Installation
        /// </summary>
        private static void DetectXPlane()
        {
            // Any failure in reading the install lists is swallowed, and X-Plane then simply
            // contributes no entries.
            try
            {
                // Collects install folders from the X-Plane 10, 11 and 12 list files in local
                // AppData. Each line of those files is treated as one install path.
                List<string> inFile = new List<string>();

                string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "x-plane_install_10.txt");
                if (File.Exists(path)) inFile.AddRange(File.ReadLines(path));

                path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "x-plane_install_11.txt");
                if (File.Exists(path)) inFile.AddRange(File.ReadLines(path));

                path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "x-plane_install_12.txt");
                if (File.Exists(path)) inFile.AddRange(File.ReadLines(path));

                // Each line is processed on its own, so a folder listed in two of the files yields
                // two entries.
                inFile.ForEach(installPath =>
                {
                    try
                    {
                        // Blank lines are skipped, and a line is only accepted when x-plane.exe
                        // exists directly inside that folder.
                        if (!string.IsNullOrEmpty(installPath))
                        {
                            // Check x-plane.exe exist!
                            if (CheckFileExists(installPath, "x-plane.exe"))
                            {
                                // The display name is built from the four file version parts of
                                // x-plane.exe.
                                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(installPath, "x-plane.exe"));
                                // The plugin's win.xpl path takes the DLL.XML slot, which is why
                                // IsAugmented and AugmentVersion are read from DLLXMLLocation
                                // below. The entry is always marked 64-bit.
                                SimulationInformation simInfo = new SimulationInformation(
                                    string.Format("X-Plane {0}.{1}.{2}.{3}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                    installPath, Path.Combine(installPath, @"Resources\plugins\IXROREN.neXt\64\win.xpl"), versionInfo, SimulationTypes.XPLANE, true);

                                // Check Augmented
                                simInfo.IsAugmented = CheckFileExists(simInfo.DLLXMLLocation);
                                // Check Augment Version
                                if (simInfo.IsAugmented)
                                {
                                    FileVersionInfo augmentVersionInfo = FileVersionInfo.GetVersionInfo(simInfo.DLLXMLLocation);
                                    simInfo.AugmentVersion = new Version(augmentVersionInfo.FileMajorPart, augmentVersionInfo.FileMinorPart, augmentVersionInfo.FileBuildPart, augmentVersionInfo.FilePrivatePart);
                                }
                                // Reached only after every step for this line succeeded. A failure
                                // earlier in the line drops only that install.
                                SimulationInformation.Add(simInfo);
                            }
                        }
                    }
                    catch
                    {
                        // Ignore this line and try next install!
                    }
                });
            }
            catch
            {
                // Ignore this
            }
        }


        /// <summary>
        /// Check for supported Steam games
        /// </summary>
        private static void DetectSteamGames()
        {
            // Euro Truck Simulator 2
            if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, "Installed", @"Software\Valve\Steam\Apps\227300"))
            {
                // A title counts as installed only when its Steam app key exists under the current
                // user and its Installed value reads true.
                if (RegistrySettings.GetRegistryBool(RegistryHive.CurrentUser, "Installed", @"Software\Valve\Steam\Apps\227300"))
                {
                    // The install folder comes from the uninstall key in the local machine hive,
                    // and it may be empty if that key is missing.
                    string gamepath = RegistrySettings.GetRegistryString(RegistryHive.LocalMachine, "InstallLocation", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\Steam App 227300");

                    // Adapt this IFF we support more than one game integration for SCS
                    SimulationInformation simInfo = new SimulationInformation("Euro Truck Simulator 2", gamepath, "", GetVersionInfo(Path.Combine(gamepath, @"bin\win_x64\eurotrucks2.exe")), SimulationTypes.SCS, true);
                    // The version is taken from the game executable through GetVersionInfo, which
                    // yields 0.0 when the file is missing.
                    SimulationInformation.Add(simInfo);
                }
            }

            // American Truck Simulator
            if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, "Installed", @"Software\Valve\Steam\Apps\270880"))
            {
                if (RegistrySettings.GetRegistryBool(RegistryHive.CurrentUser, "Installed", @"Software\Valve\Steam\Apps\270880"))
                {
                    string gamepath = RegistrySettings.GetRegistryString(RegistryHive.LocalMachine, "InstallLocation", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\Steam App 270880");

                    // Adapt this IFF we support more than one game integration for SCS
                    SimulationInformation simInfo = new SimulationInformation("American Truck Simulator", gamepath, "", GetVersionInfo(Path.Combine(gamepath, @"bin\win_x64\amtrucks.exe")), SimulationTypes.SCS, true);
                    SimulationInformation.Add(simInfo);
                }
            }

            // iRacing
            if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, "Installed", @"Software\Valve\Steam\Apps\266410"))
            {
                if (RegistrySettings.GetRegistryBool(RegistryHive.CurrentUser, "Installed", @"Software\Valve\Steam\Apps\266410"))
                {
                    // Adapt this IFF we support more than one game integration for iRacing
                    SimulationInformation simInfo = new SimulationInformation("iRacing", string.Empty, "", new Version(), SimulationTypes.IRACING, true);
                    // iRacing gets an empty location and a 0.0 version, so only its type and name
                    // are usable.
                    SimulationInformation.Add(simInfo);
                }
            }

            // Train Simulator
            if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, "Installed", @"Software\Valve\Steam\Apps\24010"))
            {
                if (RegistrySettings.GetRegistryBool(RegistryHive.CurrentUser, "Installed", @"Software\Valve\Steam\Apps\24010"))
                {
                    string gamepath = RegistrySettings.GetRegistryString(RegistryHive.LocalMachine, "InstallLocation", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\Steam App 24010");

                    // Adapt this IFF we support more than one game integration for RailWorks
                    SimulationInformation simInfo = new SimulationInformation("Train Simulator", gamepath, Path.Combine(gamepath,"plugins"), new Version(), SimulationTypes.RAILWORKS, true);
                    // This method has no try block of its own, so a registry or path exception
                    // propagates to the catch in GetSimulationInformations.
                    SimulationInformation.Add(simInfo);
                }
            }
        }

        private static Version GetVersionInfo(string fileName)
        {
            try
            {
                // 0.0 is the "unknown" value here, the same one used for titles that have no
                // executable to read.
                if (!File.Exists(fileName)) return new Version();

                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(fileName);
                return new Version(versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart);
            }
            catch
            {
               // Ignore this
            }

            return new Version();
        }
        /// <summary>
        /// Check for FSX Steam Edition Installation
        /// </summary>
        private static void DetectFSXSE()
        {
            // All registry and file errors are swallowed, so a broken installation just results in
            // no FSX SE entry.
            try
            {
                string path = string.Empty;
                // The Dovetail key in the local machine hive is tried first, and the current-user
                // Steam Edition key is used only when that key is absent.
                if (RegistrySettings.HasRegistryKey(RegistryHive.LocalMachine, null, @"SOFTWARE\DovetailGames\FSX\10.0"))
                {
                    path = RegistrySettings.GetRegistryString(RegistryHive.LocalMachine, "install_path", @"SOFTWARE\DovetailGames\FSX\10.0");
                }
                else
                {
                    if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, null, @"Software\Microsoft\Microsoft Games\Flight Simulator - Steam Edition\10.0"))
                    {
                        path = RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "AppPath", @"Software\Microsoft\Microsoft Games\Flight Simulator - Steam Edition\10.0");
                    }
                }

                if (!string.IsNullOrEmpty(path))
                {
                    // Check fsx.exe exist!
                    if (CheckFileExists(path, "fsx.exe"))
                    {
                        FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "fsx.exe"));
                        // Only builds above 62000 are accepted. For example, a build part of 62001
                        // adds an entry while 62000 adds none, and the method returns either way.
                        if (versionInfo.FileBuildPart > 62000)
                        {
                            // When Co-Existence is set, the DLL.XML lives in its own FSX-SE
                            // folder. Otherwise it shares the FSX folder that DetectFSX also uses.
                            if (RegistrySettings.GetRegistryBool(RegistryHive.CurrentUser, "Co-Existence", @"Software\Microsoft\Microsoft Games\Flight Simulator - Steam Edition"))
                                SimulationInformation.Add(new SimulationInformation(string.Format("FSX Steam Edition v{0}.{1}.{2}.{3} (Side-By-Side)", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Microsoft\FSX-SE\DLL.XML"), versionInfo, SimulationTypes.FSX_SE, false));
                            else
                                SimulationInformation.Add(new SimulationInformation(string.Format("FSX Steam Edition v{0}.{1}.{2}.{3}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Microsoft\FSX\DLL.XML"), versionInfo, SimulationTypes.FSX_SE, false));
                        }
                        // Returning here skips nothing else, because the method ends after this
                        // block anyway.
                        return;
                    }

                }
            }
            catch
            {
                // Ignore this
            }

        }

        /// <summary>
        /// Check for Flight Sim World Installation
        /// </summary>
        private static void DetectFSW()
        {
            // Only the current-user key is read, and errors are swallowed.
            try
            {
                string path = string.Empty;
                if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, null, @"Software\Dovetail Games\Flight Sim World\1.0"))
                {
                    path = RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "AppPath", @"Software\Dovetail Games\Flight Sim World\1.0");
                }

                if (!string.IsNullOrEmpty(path))
                {
                    // Check fsw.exe exist!
                    if (CheckFileExists(path, "fsw.exe"))
                    {
                        FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "fsw.exe"));
                        // Flight Sim World keeps its DLL.XML in the install folder rather than in
                        // AppData, and is flagged as 64-bit.
                        SimulationInformation.Add(new SimulationInformation(string.Format("Flight Sim World v{0}.{1}.{2}.{3} (64-Bit)", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                    path, Path.Combine(path, @"DLL.XML"), versionInfo, SimulationTypes.FSW, true));
                        return;
                    }
                    
                }
            }
            catch
            {
                // Ignore this
            }

        }

        /// <summary>
        /// Check for FSX Installation
        /// </summary>
        private static void DetectFSX()
        {
            // the warning is FSX's: a new detection replaces it
            SimulationWarning = string.Empty;
            try
            {
                string path = string.Empty;
                // SetupPath from the local machine hive is preferred, with AppPath from the
                // current user as a fallback.
                if (RegistrySettings.HasRegistryKey(RegistryHive.LocalMachine, null, @"Software\Microsoft\Microsoft Games\Flight Simulator\10.0"))
                {
                    path = RegistrySettings.GetRegistryString(RegistryHive.LocalMachine, "SetupPath", @"Software\Microsoft\Microsoft Games\Flight Simulator\10.0");
                }
                else
                {
                    if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, null, @"Software\Microsoft\Microsoft Games\Flight Simulator\10.0"))
                    {
                        path = RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "AppPath", @"Software\Microsoft\Microsoft Games\Flight Simulator\10.0");
                    }
                }

                if (!string.IsNullOrEmpty(path))
                {
                    // Check fsx.exe exist!
                    if (CheckFileExists(path, "fsx.exe"))
                    {
                        FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "fsx.exe"));
                        Version version = new Version(versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart);
                        // An exact match on this one version adds the warning text. The entry is
                        // still added below, so the simulator stays selectable.
                        if (version == new Version(10, 0, 60905, 0))
                        {
                            SimulationWarning += "You need to install FSX SP1 (https://www.microsoft.com/Products/Games/FSInsider/downloads/Pages/FlightSimulatorXServicePack1.aspx) and FSX SP2 (https://www.microsoft.com/Products/Games/FSInsider/downloads/Pages/FlightSimulatorXServicePack2.aspx) to use IXROREN.neXt";
                        }
                        // FSX is flagged as 32-bit, so augmentation writes the spdbridge32.dll
                        // entry.
                        SimulationInformation.Add(new SimulationInformation(string.Format("FSX v{0}.{1}.{2}.{3}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                    path, Path.Combine(appDataPath, @"Microsoft\FSX\DLL.XML"), versionInfo, SimulationTypes.FSX, false));
                    }

                }
            }
            catch
            {
                // Ignore this
            }

        }

        /// <summary>
        /// Check for MSFS 2020 Installation
        /// </summary>
        private static void DetectMSFS2020()
        {

            // Unlike the other detectors, a failure here is logged and shown to the user together
            // with the whole AugmentLog.
            try
            {
                // MSFS Store Version
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Packages\Microsoft.FlightSimulator_8wekyb3d8bbwe\LocalCache");
                if (!string.IsNullOrEmpty(path))
                {
                    // Check UserCfg.opt exist!
                    if (CheckFileExists(path, "UserCfg.opt"))
                    {
                        // The store variant is recognised by UserCfg.opt in the package's
                        // LocalCache. The extra path passed here points at LocalState, while Steam
                        // and boxed reuse their Packages or root folder.
                        SimulationInformation.Add(new SimulationInformation("MSFS 2020 (Store / Xbox Game Pass)", path, Path.Combine(path, @"Packages"), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Packages\Microsoft.FlightSimulator_8wekyb3d8bbwe/LocalState"), new Version(), SimulationTypes.MSFS, true));
                    }
                }

                // MSFS Steam Version 
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft Flight Simulator");
                // Check UserCfg.opt exist!
                if (CheckFileExists(path, "UserCfg.opt"))
                {
                    // Steam uses the roaming AppData folder. When both the store and Steam
                    // variants are present, both are added.
                    SimulationInformation.Add(new SimulationInformation("MSFS 2020 (Steam)", path, Path.Combine(path, @"Packages"), Path.Combine(path, @"Packages"), new Version(), SimulationTypes.MSFS, true));
                }

                //MSFS Box Version
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"MSFSPackages");
                // Check Offical directory exist!
                if (CheckDirectoryExists(path, "Offical"))
                {
                    // The boxed variant is recognised by a subfolder of MSFSPackages, and all
                    // three paths are that same folder.
                    SimulationInformation.Add(new SimulationInformation("MSFS 2020 (Boxed)", path, path, path, new Version(), SimulationTypes.MSFS, true));
                }
            }
            catch (Exception ex)
            {
                // The message box text includes the full log, so it can be long after several
                // scans.
                AugmentLog.AppendLine("Detect MSFS: " + ex.Message);
                MessageBox(IntPtr.Zero, ex.Message + "\r\n" + AugmentLog.ToString(), "Error", 0x0);
            }
        }

        /// <summary>
        /// Check for MSFS 2024 Installation
        /// </summary>
        private static void DetectMSFS2024()
        {

            // Same structure as DetectMSFS2020, but with the 2024 folder names and the MSFS24
            // type.
            try
            {
                // MSFS Store Version
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Packages\Microsoft.Limitless_8wekyb3d8bbwe\LocalCache");
                if (!string.IsNullOrEmpty(path))
                {
                    // Check UserCfg.opt exist!
                    if (CheckFileExists(path, "UserCfg.opt"))
                    {
                        // The store package folder of the 2024 edition is probed here, with the
                        // same LocalCache and LocalState pattern as 2020.
                        SimulationInformation.Add(new SimulationInformation("MSFS 2024 (Store / Xbox Game Pass)", path, Path.Combine(path, @"Packages"), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Packages\Microsoft.Limitless_8wekyb3d8bbwe/LocalState"), new Version(), SimulationTypes.MSFS24, true));
                    }
                }

                // MSFS Steam Version 
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft Flight Simulator 2024");
                // Check UserCfg.opt exist!
                if (CheckFileExists(path, "UserCfg.opt"))
                {
                    SimulationInformation.Add(new SimulationInformation("MSFS 2024 (Steam)", path, Path.Combine(path, @"Packages"), Path.Combine(path, @"Packages"), new Version(), SimulationTypes.MSFS24, true));
                }

                //MSFS Box Version
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"MSFS2024Packages");
                // Check Offical directory exist!
                if (CheckDirectoryExists(path, "Offical"))
                {
                    SimulationInformation.Add(new SimulationInformation("MSFS 2024 (Boxed)", path, path, path, new Version(), SimulationTypes.MSFS24, true));
                }
            }
            catch (Exception ex)
            {
                // The log prefix "Detect MSFS24" tells this failure apart from the 2020 one in the
                // shared log.
                AugmentLog.AppendLine("Detect MSFS24: " + ex.Message);
                MessageBox(IntPtr.Zero, ex.Message + "\r\n" + AugmentLog.ToString(), "Error", 0x0);
            }
        }

        /// <summary>
        /// Check for Prepar3D v4 Installation (This is the first Version that supprts XPDR_SET)
        /// </summary>
        private static void DetectPrepar3Dv4()
        {

            // The Prepar3D detectors share one pattern: the local machine SetupPath is tried
            // first, then the current user AppPath, and the method returns after the first
            // confirmed exe, so each version adds at most one entry.
            try
            {
                // Check LocalMachnie. Registry Key 64Bit
                if (RegistrySettings.HasRegistryKey(RegistryHive.LocalMachine, null, @"SOFTWARE\Lockheed Martin\Prepar3D v4"))
                {
                    string path = RegistrySettings.GetRegistryString(RegistryHive.LocalMachine, "SetupPath", @"SOFTWARE\Lockheed Martin\Prepar3D v4");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Check Prepar3D.exe exist!
                        if (CheckFileExists(path, "Prepar3D.exe"))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "Prepar3D.exe"));
                            SimulationInformation.Add(new SimulationInformation(string.Format("Prepar3D v{0}.{1}.{2}.{3} (64-Bit)", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Lockheed Martin\Prepar3D v4\DLL.XML"), versionInfo, SimulationTypes.P3Dv4, true));
                            // Returning here prevents the current-user key from adding a second
                            // entry for the same version.
                            return;
                        }

                    }
                }

                // Check Current User 64Bit Registry Key
                if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, null, @"SOFTWARE\Lockheed Martin\Prepar3D v4"))
                {
                    // Fallback for installs that only registered under the current user. It uses
                    // the AppPath value instead of SetupPath.
                    string path = RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "AppPath", @"SOFTWARE\Lockheed Martin\Prepar3D v4");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Check Prepar3D.exe exist!
                        if (CheckFileExists(path, "Prepar3D.exe"))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "Prepar3D.exe"));
                            SimulationInformation.Add(new SimulationInformation(string.Format("Prepar3D v{0}.{1}.{2}.{3} (64-Bit)", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Lockheed Martin\Prepar3D v4\DLL.XML"), versionInfo, SimulationTypes.P3Dv4, true));
                            return;
                        }

                    }
                }

            }
            catch
            {
                // Ignore this
            }

        }

        /// <summary>
        /// Check for Prepar3D v6 Installation
        /// </summary>
        private static void DetectPrepar3Dv6()
        {

            // Same two-hive probe as v4, targeting the v6 key and the v6 DLL.XML folder, with the
            // entry flagged 64-bit.
            try
            {
                // Check LocalMachnie. Registry Key 64Bit
                if (RegistrySettings.HasRegistryKey(RegistryHive.LocalMachine, null, @"SOFTWARE\Lockheed Martin\Prepar3D v6"))
                {
                    string path = RegistrySettings.GetRegistryString(RegistryHive.LocalMachine, "SetupPath", @"SOFTWARE\Lockheed Martin\Prepar3D v6");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Check Prepar3D.exe exist!
                        if (CheckFileExists(path, "Prepar3D.exe"))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "Prepar3D.exe"));
                            SimulationInformation.Add(new SimulationInformation(string.Format("Prepar3D v{0}.{1}.{2}.{3} (64-Bit)", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Lockheed Martin\Prepar3D v6\DLL.XML"), versionInfo, SimulationTypes.P3Dv6, true));
                            return;
                        }

                    }
                }

                // Check Current User 64Bit Registry Key
                if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, null, @"SOFTWARE\Lockheed Martin\Prepar3D v6"))
                {
                    string path = RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "AppPath", @"SOFTWARE\Lockheed Martin\Prepar3D v6");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Check Prepar3D.exe exist!
                        if (CheckFileExists(path, "Prepar3D.exe"))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "Prepar3D.exe"));
                            SimulationInformation.Add(new SimulationInformation(string.Format("Prepar3D v{0}.{1}.{2}.{3} (64-Bit)", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Lockheed Martin\Prepar3D v6\DLL.XML"), versionInfo, SimulationTypes.P3Dv6, true));
                            return;
                        }

                    }
                }

            }
            catch
            {
                // Ignore this
            }

        }

        /// <summary>
        /// Check for Prepar3D v5 Installation
        /// </summary>
        private static void DetectPrepar3Dv5()
        {

            // Same two-hive probe as v4, targeting the v5 key. The entry is flagged 64-bit, so it
            // receives spdbridge64.dll.
            try
            {
                // Check LocalMachnie. Registry Key 64Bit
                if (RegistrySettings.HasRegistryKey(RegistryHive.LocalMachine, null, @"SOFTWARE\Lockheed Martin\Prepar3D v5"))
                {
                    string path = RegistrySettings.GetRegistryString(RegistryHive.LocalMachine, "SetupPath", @"SOFTWARE\Lockheed Martin\Prepar3D v5");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Check Prepar3D.exe exist!
                        if (CheckFileExists(path, "Prepar3D.exe"))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "Prepar3D.exe"));
                            SimulationInformation.Add(new SimulationInformation(string.Format("Prepar3D v{0}.{1}.{2}.{3} (64-Bit)", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Lockheed Martin\Prepar3D v5\DLL.XML"), versionInfo, SimulationTypes.P3Dv5, true));
                            return;
                        }

                    }
                }

                // Check Current User 64Bit Registry Key
                if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, null, @"SOFTWARE\Lockheed Martin\Prepar3D v5"))
                {
                    string path = RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "AppPath", @"SOFTWARE\Lockheed Martin\Prepar3D v5");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Check Prepar3D.exe exist!
                        if (CheckFileExists(path, "Prepar3D.exe"))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "Prepar3D.exe"));
                            SimulationInformation.Add(new SimulationInformation(string.Format("Prepar3D v{0}.{1}.{2}.{3} (64-Bit)", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Lockheed Martin\Prepar3D v5\DLL.XML"), versionInfo, SimulationTypes.P3Dv5, true));
                            return;
                        }

                    }
                }

            }
            catch
            {
                // Ignore this
            }

        }

        /// <summary>
        /// Check for Prepar3D v3 Installation
        /// </summary>
        private static void DetectPrepar3Dv3()
        {

            // Same two-hive probe, but v3 is flagged 32-bit and its name carries no "(64-Bit)"
            // suffix.
            try
            {
                // Check LocalMachnie. Registry Key 64Bit
                if (RegistrySettings.HasRegistryKey(RegistryHive.LocalMachine, null, @"SOFTWARE\Lockheed Martin\Prepar3D v3"))
                {
                    string path = RegistrySettings.GetRegistryString(RegistryHive.LocalMachine, "SetupPath", @"SOFTWARE\Lockheed Martin\Prepar3D v3");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Check Prepar3D.exe exist!
                        if (CheckFileExists(path, "Prepar3D.exe"))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "Prepar3D.exe"));
                            SimulationInformation.Add(new SimulationInformation(string.Format("Prepar3D v{0}.{1}.{2}.{3}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Lockheed Martin\Prepar3D v3\DLL.XML"), versionInfo, SimulationTypes.P3Dv3, false));
                            return;
                        }

                    }
                }

                // Check Current User 64Bit Registry Key
                if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, null, @"SOFTWARE\Lockheed Martin\Prepar3D v3"))
                {
                    string path = RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "AppPath", @"SOFTWARE\Lockheed Martin\Prepar3D v3");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Check Prepar3D.exe exist!
                        if (CheckFileExists(path, "Prepar3D.exe"))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "Prepar3D.exe"));
                            SimulationInformation.Add(new SimulationInformation(string.Format("Prepar3D v{0}.{1}.{2}.{3}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Lockheed Martin\Prepar3D v3\DLL.XML"), versionInfo, SimulationTypes.P3Dv3, false));
                            return;
                        }

                    }
                }

            }
            catch
            {
                // Ignore this
            }

        }

        /// <summary>
        /// Check for Prepar3D v2 Installation
        /// </summary>
        private static void DetectPrepar3Dv2()
        {

            // Same as v3: a 32-bit flag, the v2 DLL.XML folder, and at most one entry.
            try
            {
                // Check LocalMachnie. Registry Key 64Bit
                if (RegistrySettings.HasRegistryKey(RegistryHive.LocalMachine, null, @"SOFTWARE\Lockheed Martin\Prepar3D v2"))
                {
                    string path = RegistrySettings.GetRegistryString(RegistryHive.LocalMachine, "SetupPath", @"SOFTWARE\Lockheed Martin\Prepar3D v2");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Check Prepar3D.exe exist!
                        if (CheckFileExists(path, "Prepar3D.exe"))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "Prepar3D.exe"));
                            SimulationInformation.Add(new SimulationInformation(string.Format("Prepar3D v{0}.{1}.{2}.{3}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Lockheed Martin\Prepar3D v2\DLL.XML"), versionInfo, SimulationTypes.P3Dv2, false));
                            return;
                        }
                    }
                }

                // Check Current User 64Bit Registry Key
                if (RegistrySettings.HasRegistryKey(RegistryHive.CurrentUser, null, @"SOFTWARE\Lockheed Martin\Prepar3D v2"))
                {
                    string path = RegistrySettings.GetRegistryString(RegistryHive.CurrentUser, "AppPath", @"SOFTWARE\Lockheed Martin\Prepar3D v2");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Check Prepar3D.exe exist!
                        if (CheckFileExists(path, "Prepar3D.exe"))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(path, "Prepar3D.exe"));
                            SimulationInformation.Add(new SimulationInformation(string.Format("Prepar3D v{0}.{1}.{2}.{3}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart),
                                        path, Path.Combine(appDataPath, @"Lockheed Martin\Prepar3D v2\DLL.XML"), versionInfo, SimulationTypes.P3Dv2, false));
                            return;
                        }
                    }
                }
            }
            catch
            {
                // Ignore this
            }

        }

        #endregion
        
        #region Helper Functions

        /// <summary>
        /// Check if a file exists is a given location, including 
        /// </summary>
        /// <param name="Location"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool CheckFileExists(string Location, string file)
        {
            // Path.Combine joins the folder and the file name, and every check is logged with its
            // result, which is where most AugmentLog lines come from.
            bool exists = File.Exists(Path.Combine(Location, file));
            AugmentLog.AppendLine("CheckFileExists " + Path.Combine(Location,file) + " Result = " + exists.ToString());
            return exists;
        }

        public static bool CheckDirectoryExists(string Location, string directory)
        {
            // Directory version of the check, used for the MSFS boxed detection. It logs in the
            // same way.
            bool exists = Directory.Exists(Path.Combine(Location, directory));
            AugmentLog.AppendLine("CheckDirectoryExists " + Path.Combine(Location, directory) + " Result = " + exists.ToString());
            return exists;
        }

        /// <summary>
        /// Check if a file exists
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool CheckFileExists(string file)
        {
            // Single-path overload for callers that already hold a full path, such as
            // AugmentDLLXML and the X-Plane plugin check.
            bool exists = File.Exists(file);
            AugmentLog.AppendLine("CheckFileExists " + file + " Result = " + exists.ToString());
            return exists;
        }

        #endregion
    }

}
