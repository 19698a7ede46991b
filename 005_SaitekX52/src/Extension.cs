/*
 * Registers the X52 extension with the host and describes the devices it drives. StartupExtenion
 * adds the activation toggle and registers two profile extension types. GetExtensionInformation
 * returns ExtensionInfo, whose Devices list holds four descriptors: a throttle and a joystick
 * entry for each of two product IDs. Throttle entries use SubPanelID 0 and create X52Panel, and
 * joystick entries use SubPanelID 1 and create X52JoyPanel. The key "Saitek.X52.Activated" appears
 * in IsActivated, StartupExtenion and ActivatedSetting, so all three must change together.
 */
using System;
using System.Collections.Generic;
using Saitek.PanelBase;
using IXROREN.neXt.Interfaces;
using IXROREN.neXt.Interfaces.Configuration;
using IXROREN.neXt.Interfaces.Base;
using IXROREN.neXt.Interfaces.Profile;
using IXROREN.neXt.Interfaces.DevicesConfiguration;
using Saitek.X52.ProfileExtensions;

namespace Saitek.X52
{
    public class X52Extension : PanelExtensionBase
    {
        /// <summary>
        /// Reads the toggle through a null-conditional chain, so a missing proxy, settings object
        /// or option yields null and the extension counts as activated.
        /// </summary>
        public bool IsActivated => ApplicationProxy?.Settings?.GetOption("Saitek.X52.Activated")?.AsBoolean ?? true;


        public override void StartupExtenion()
        {
            // The option is created with bool.TrueString as its value, matching the true fallback
            // in IsActivated.
            ApplicationProxy.Settings.AddOption("Saitek.X52.Activated", ProfileOptionTypes.Toggle, bool.TrueString, true, true, false, "General");
            ApplicationProxy.RegisterProfileExtension("X52Pages", typeof(X52Pages));
            ApplicationProxy.RegisterProfileExtension("X52Page", typeof(X52Page));
        }

        public override IExtensionInfo GetExtensionInformation()
        { 
            return new ExtensionInfo();
        }

        public override string ActivatedSetting
        {
            get => "Saitek.X52.Activated";
        }

    }

    /// <summary>
    /// Both entries for one product ID share the same vendor and product strings and differ only in
    /// SubPanelID, name and control. X52JoyPanel filters configured switches by that SubPanelID.
    /// </summary>
    public class X52ProExtensionDevice : IExtensionDevice, IExtensionPanel
    {
        /// <summary>
        /// Each descriptor has its own fixed GUID, exposed through ID, while
        /// GetDeviceUniqueIdentifier returns Guid.Empty.
        /// </summary>
        private Guid _ID = new Guid("{1572469C-B4DA-4161-8CFC-AAB84C72C072}");
        public Guid GetDeviceUniqueIdentifier() => Guid.Empty;
        public string VendorID => "0x06A3";
        public string ProductID => "0x0762";
        public string Name => "X.52 Pro Throttle";
        public string PanelName => "X.52 Pro Throttle";
        public IPanelControl CreateControl() => new X52Panel();
        public Guid ID => _ID;
        public int SubPanelID => 0;
        public int DefaultSortOrder => 100;

        /// <summary>
        /// Returns null; the joystick panel reports its variables through its own GetPanelVariables
        /// instead.
        /// </summary>
        public IReadOnlyList<string> GetPanelVariables() => null;
    }

    public class X52ProExtensionDeviceJoyStick : IExtensionDevice, IExtensionPanel
    {
        private Guid _ID = new Guid("{A37FB5B4-4668-4667-A267-98EA4458EE4E}");
        public Guid GetDeviceUniqueIdentifier() => Guid.Empty;
        public string VendorID => "0x06A3";
        public string ProductID => "0x0762";
        public string Name => "X.52 Pro Joystick";
        public string PanelName => "X.52 Pro Joystick";
        public IPanelControl CreateControl() => new X52JoyPanel();
        public Guid ID => _ID;
        public int SubPanelID => 1;
        public int DefaultSortOrder => 100;

        public IReadOnlyList<string> GetPanelVariables() => null;
    }

    public class X52ExtensionDevice : IExtensionDevice, IExtensionPanel
    {
        private Guid _ID = new Guid("{7E7379F9-CB2A-4B6E-B806-51BAE7E9EDDF}");
        public Guid GetDeviceUniqueIdentifier() => Guid.Empty;
        public string VendorID => "0x06A3";
        public string ProductID => "0x075C";
        public string Name => "X.52 Throttle";
        public string PanelName => "X.52 Throttle";
        public IPanelControl CreateControl() => new X52Panel();
        public Guid ID => _ID;
        public int SubPanelID => 0;
        public int DefaultSortOrder => 100;

        public IReadOnlyList<string> GetPanelVariables() => null;
    }

    public class X52ExtensionDeviceJoyStick : IExtensionDevice, IExtensionPanel
    {
        private Guid _ID = new Guid("{C0BB7A8D-B7B6-4DCC-965E-C044B5E0E663}");
        public Guid GetDeviceUniqueIdentifier() => Guid.Empty;
        public string VendorID => "0x06A3";
        public string ProductID => "0x075C";
        public string Name => "X.52 Joystick";
        public string PanelName => "X.52 Joystick";
        public IPanelControl CreateControl() => new X52JoyPanel();
        public Guid ID => _ID;
        public int SubPanelID => 1;
        public int DefaultSortOrder => 100;

        public IReadOnlyList<string> GetPanelVariables() => null;
    }

    public class ExtensionInfo : IExtensionInfo
    {
        public int ProfileOptionsOrder => 100;
        public string Name => "Saitek.X52";
        public string Author => null;
        public string Url => null;
        public string Email => null;
        public string License => null;
        public string Version => null;
        public string UpdateUrl => null;
        /// <summary>
        /// This prefix matches the start of the activation option key.
        /// </summary>
        public string ProfileOptionsRootPath => "Saitek.X52.";
        public string ResourceKeyRoot => "CFGSAITEKX52PANEL";

        /// <summary>
        /// Each read of Devices builds a new list of new descriptor objects.
        /// </summary>
        public IReadOnlyList<IExtensionDevice> Devices => new List<IExtensionDevice>()
        {
            new X52ProExtensionDevice(),
            new X52ProExtensionDeviceJoyStick(),
            new X52ExtensionDevice(),
            new X52ExtensionDeviceJoyStick()
        };

        public bool HasProfileOptions => true;
        public IReadOnlyList<IExtensionProfileOption> ProfileOptions => null;
        public IReadOnlyList<IExtensionPanel> Panels => null;
        
    }
}
