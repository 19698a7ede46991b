/*
 * Describes one detected simulator install and derives its paths from SimulationType and Location.
 * The Is* flags group the type into families. SimObjectsCfgFile picks a config file per type,
 * SimPackageLocation reads that file for MSFS types to find the package folder, and
 * AugmentLocation builds on SimPackageLocation. The path properties read the public fields on
 * every access, so later changes to SimulationType or Location change their results, and the MSFS
 * path reads the disk each time.
 */
using System;
using Interfaces = IXROREN.neXt.Interfaces;

namespace BridgeHelper
{
    public class SimulationInformation
    {
        public string Name;
        public string Location;
        public string DLLXMLLocation;
        public Version Version;
        public bool IsFSX => (SimulationType == Interfaces.SimulationTypes.FSX) | (SimulationType == Interfaces.SimulationTypes.FSW) | (SimulationType == Interfaces.SimulationTypes.FSX_SE);
        public bool IsMSFS => (SimulationType == Interfaces.SimulationTypes.MSFS) | (SimulationType == Interfaces.SimulationTypes.MSFS24);
        public bool IsP3D => (SimulationType == Interfaces.SimulationTypes.P3Dv2) | (SimulationType == Interfaces.SimulationTypes.P3Dv3) | (SimulationType == Interfaces.SimulationTypes.P3Dv4) | (SimulationType == Interfaces.SimulationTypes.P3Dv5) | (SimulationType == Interfaces.SimulationTypes.P3Dv6);
        /// <summary>
        /// Despite its name, this is true for P3Dv2 through P3Dv5, so it covers the P3D family
        /// without v6, and IsP3Dv6 covers the remaining type.
        /// </summary>
        public bool IsP3Dv5 => (SimulationType == Interfaces.SimulationTypes.P3Dv2) | (SimulationType == Interfaces.SimulationTypes.P3Dv3) | (SimulationType == Interfaces.SimulationTypes.P3Dv4) | (SimulationType == Interfaces.SimulationTypes.P3Dv5);
        public bool IsP3Dv6 => SimulationType == Interfaces.SimulationTypes.P3Dv6;
        public bool IsXPlane => SimulationType == Interfaces.SimulationTypes.XPLANE;
        /// <summary>
        /// X-Plane is not counted here, so an XPLANE type gives false.
        /// </summary>
        public bool IsFlightSim => (IsFSX || IsP3D || IsMSFS);

        /// <summary>
        /// For MSFS and MSFS24 this is the Community folder inside the package folder, so
        /// C:\Packages gives C:\Packages\Community; every other type uses Location unchanged.
        /// </summary>
        public string AugmentLocation
        {
            get
            {
                switch (SimulationType)
                {
                    case Interfaces.SimulationTypes.MSFS:

                    case Interfaces.SimulationTypes.MSFS24:
                        return System.IO.Path.Combine(SimPackageLocation, "Community");

                    default:
                        return Location;
                }
            }
        }

        /// <summary>
        /// For MSFS types, scans the config named by SimObjectsCfgFile for the
        /// InstalledPackagesPath line and returns its value. If the file is missing or has no such
        /// line, DLLXMLLocation is returned. Other types return Location.
        /// </summary>
        public string SimPackageLocation
        {
            get
            {
                switch (SimulationType)
                {
                    case Interfaces.SimulationTypes.MSFS:
                    case Interfaces.SimulationTypes.MSFS24:                        
                        string simConfig = SimObjectsCfgFile;
                        if (System.IO.File.Exists(simConfig))
                        {
                            string[] simObjectData = System.IO.File.ReadAllLines(simConfig);
                            foreach (var item in simObjectData)
                            {
                                // Matching ignores case and needs a space after the key. The key
                                // has the same length in either casing, so Substring on the
                                // original line cuts off exactly the key and its space.
                                if (item.ToLowerInvariant().StartsWith("installedpackagespath "))
                                {
                                    string packagesPath = item.Substring("InstalledPackagesPath ".Length).Trim();
                                    // A leading quote is taken to pair with a final one, so
                                    // "C:\Packages" becomes C:\Packages by dropping the first and
                                    // last characters.
                                    if (packagesPath.StartsWith("\""))
                                        packagesPath = packagesPath.Substring(1, packagesPath.Length - 2);
                                    return packagesPath;
                                }
                            }
                        }
                        return DLLXMLLocation;

                    default:
                        return Location;
                }
            }
        }

        /// <summary>
        /// Types with no file here get an empty string, and each P3D version maps to its own folder
        /// under CommonApplicationData. MSFS types use UserCfg.opt in Location, and all other types
        /// use simobjects.cfg in Location; Path.Combine throws if Location is null.
        /// </summary>
        public string SimObjectsCfgFile
        {
            get
            {
                switch (SimulationType)
                {
                    case Interfaces.SimulationTypes.UNKNOWN:
                    case Interfaces.SimulationTypes.DCS:
                    case Interfaces.SimulationTypes.SCS:
                    case Interfaces.SimulationTypes.IRACING:
                        return string.Empty;

                    case Interfaces.SimulationTypes.FSX:
                    case Interfaces.SimulationTypes.XPLANE:
                    case Interfaces.SimulationTypes.FSX_SE:
                    case Interfaces.SimulationTypes.FSW:
                    case Interfaces.SimulationTypes.CUSTOM:
                        return System.IO.Path.Combine(Location, "simobjects.cfg");

                    case Interfaces.SimulationTypes.P3Dv3:
                        return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Lockheed Martin\Prepar3D v3\simobjects.cfg");

                    case Interfaces.SimulationTypes.P3Dv2:
                        return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Lockheed Martin\Prepar3D v2\simobjects.cfg");

                    case Interfaces.SimulationTypes.P3Dv4:
                        return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Lockheed Martin\Prepar3D v4\simobjects.cfg");

                    case Interfaces.SimulationTypes.P3Dv5:
                        return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Lockheed Martin\Prepar3D v5\simobjects.cfg");

                    case Interfaces.SimulationTypes.P3Dv6:
                        return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Lockheed Martin\Prepar3D v6\simobjects.cfg");

                    case Interfaces.SimulationTypes.MSFS:
                    case Interfaces.SimulationTypes.MSFS24:
                        return System.IO.Path.Combine(Location, "UserCfg.opt");

                    default:
                        return System.IO.Path.Combine(Location, "simobjects.cfg");
                }
            }
        }

        /// <summary>
        /// Only the seven-argument constructor sets this, so the other constructors leave it empty.
        /// </summary>
        public string AircraftLocalConfigDir { get; private set; } = "";
        public bool Is64Bit = false;
        public Interfaces.SimulationTypes SimulationType = Interfaces.SimulationTypes.UNKNOWN;
        public bool IsAugmented = false;
        /// <summary>
        /// Starts at 0.0, and no constructor sets this or IsAugmented.
        /// </summary>
        public Version AugmentVersion = new Version(0, 0);

        /// <summary>
        /// Leaves SimulationType as UNKNOWN and Location as null, so SimObjectsCfgFile gives an
        /// empty string and AugmentLocation gives null until the fields are assigned.
        /// </summary>
        public SimulationInformation()
        {

        }

        public SimulationInformation(string name, string location, string dllxmlLocation, string aircraftLocalDir, Version version, Interfaces.SimulationTypes simType, bool is64Bit)
        {
            Name = name;
            Location = location;
            DLLXMLLocation = dllxmlLocation;
            AircraftLocalConfigDir = aircraftLocalDir;
            Version = version;
            SimulationType = simType;
            Is64Bit = is64Bit;
        }

        public SimulationInformation(string name, string location, string dllxmlLocation, Version version, Interfaces.SimulationTypes simType, bool is64Bit)
        {
            Name = name;
            Location = location;
            DLLXMLLocation = dllxmlLocation;
            Version = version;
            SimulationType = simType;
            Is64Bit = is64Bit;
        }

        public SimulationInformation(string name, string location, string dllxmlLocation, System.Diagnostics.FileVersionInfo version, Interfaces.SimulationTypes simType, bool is64Bit)
        {
            Name = name;
            Location = location;
            DLLXMLLocation = dllxmlLocation;
            // Copies the four file version parts in order, so parts 1, 2, 3 and 4 become Version
            // 1.2.3.4.
            Version = new Version(version.FileMajorPart, version.FileMinorPart, version.FileBuildPart, version.FilePrivatePart);
            SimulationType = simType;
            Is64Bit = is64Bit;
        }

    }
}
