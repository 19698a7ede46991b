using System;
using System.Text;

namespace IXROREN.neXt.Interfaces
{
    /// <summary>
    /// The gaps between values leave room for priorities in between. All is set above Last.
    /// </summary>
    public enum EventPriority
    {
        /// <summary>
        /// Always top priority.
        /// </summary>
        First = 0,
        /// <summary>
        /// Before high priority.
        /// </summary>
        High = 1000,
        /// <summary>
        /// Before low priority.
        /// </summary>
        Low = 10000,
        /// <summary>
        /// Always lowest priority.
        /// </summary>
        Last = 100000,
        /// <summary>
        /// At all priorities.
        /// </summary>
        All = 999999
    }

    /// <summary>
    /// State of an action response.
    /// </summary>
    public enum ACTIONRESULT
    {
        /// <summary>
        /// Action was silently handled and should continue down the stack.
        /// </summary>
        CONTINUE = 0,
        /// <summary>
        /// Action was handled and should still continue down the stack but wait untill all other handlers have executed (last).
        /// </summary>
        CONTINUE_FINAL = 1,
        /// <summary>
        /// Action was handled and should not continue down the stack (stop).
        /// </summary>
        FINAL = 2,
        /// <summary>
        /// Action could not be handled and an errors occured (stop).
        /// </summary>
        FAILURE = 3
    }

    /// <summary>
    /// Values rise with severity, so levels can be compared as numbers.
    /// </summary>
    public enum EventSeverity
    {
        None = 0,
        Verbose = 1,
        Normal = 2,
        Warning = 3,
        Error = 4,
        Fatal = 5
    }

    public enum GaugeCompatibility
    {
        Saitek = 0,
        ESP = 1,
        IXROREN = 2
    }

    public enum GaugeLicenseModel
    {
        NONE = 0,
        FREE = 1,
        LICENSE = 2,
        PROTECT = 3,
        REMOTE = 4
    }

    /// <summary>
    /// Members after the first take implicit values 0 to 10, so inserting one in the middle
    /// renumbers every member after it.
    /// </summary>
    public enum APPLICATION_DIRECTORY
    {
        DIRECTORY_INSTALL = 0,
        DIRECTORY_APPDATA,
        DIRECTORY_DOCUMENTS,
        DIRECTORY_PRIVATE,
        DIRECTORY_CONFIGURATION,
        DIRECTORY_LOG,
        DIRECTORY_GAUGES,
        DIRECTORY_PROFILES,
        DIRECTORY_SCRIPTS,
        DIRECTORY_CACHE,
        DIRECTORY_APPDATAFIXED
    }

    public enum DEVICEPOWER
    {
        Enable = 0,
        Disable = 1,
        On = 2,
        Off = 3
    }

    public enum GaugePowerMode
    {
        Default = 0,
        AlwaysOn = 1,
        NoData = 2
    }

    public enum DeviceInputTypes
    {
        Button = 0,
        Axis = 1,
        HatSwitch = 2,
        VirtualHatSwitch = 3,
        ModeSwitch = 4,
        Switch = 5,
        Led = 6,
        Display = 7,
        Encoder = 8,
        Rotary = 9,
        RotarySwitch = 10,
        StatefulSwitch = 11,
        Label = 12,
        UIElement = 13,
        Image = 14,
        Gauge = 15,
        /// <summary>
        /// Implicitly 16, one past Gauge.
        /// </summary>
        Unkown
    }

    public enum JoystickInputTypes
    {
        Button = 0,
        Axis = 1,
        HatSwitchButton = 2,
        VirtualHatSwitch = 3,
        ModeSwitch = 4,
        /// <summary>
        /// Implicitly 5, one past ModeSwitch.
        /// </summary>
        Unkown
    }

    public enum DataProviderMapType
    {
        Data = 0,
        Control = 1,
        Toggle = 2,
        Exec = 3,
        RPC = 4
    }

    public enum AxisCurveShapeType
    {
        Bezier = 0,
        Cardinal = 1
    }

    public enum AxisCurveResponseType
    {
        None = 0,
        Multiplier = 1,
        Values = 2
    }

    public enum CustomExpressionTypes
    {
        Expression = 0,
        Script = 1
    }

    public enum DisplayFormatting : int
    {
        RightToLeft = 0,
        LeftToRight = 1
    }

    public enum InputModifier
    {
        None = 0,
        Pulse = 1,
        Repeat = 2,
        Toggle = 3,
        ShortPress = 4,
        LongPress = 5,
        LongPressLock = 6
    }

    public enum JoystickAxis
    {
        AxisX = 0,
        AxisY = 1,
        AxisZ = 2,
        AxisRX = 3,
        AxisRY = 4,
        AxisRZ = 5,
    }

    /// <summary>
    /// Neutral is 0; the directions run clockwise from North at 1 to NorthWest at 8.
    /// </summary>
    public enum JoystickHatDirection
    {
        Neutral = 0,
        North = 1,
        NorthEast = 2,
        East = 3,
        SouthEast = 4,
        South = 5,
        SouthWest = 6,
        West = 7,
        NorthWest = 8
    }

    /// <summary>
    /// Byte-backed, so every value must fit in 0–255.
    /// </summary>
    public enum FLASHMODE : byte
    {
        FLASHMODE_STATIC = 0,
        FLASHMODE_SLOW = 1,
        FLASHMODE_FAST = 2,
        FLASHMODE_FASTER = 3,
        FLASHMODE_ONCE = 4
    }

    /// <summary>
    /// This enum allows the value in a Event to be handled in some basic mathematical ways
    /// </summary>
    public enum EventOperations
    {
        /// <summary>
        /// No mathemtical operation
        /// </summary>
        Normal,
        /// <summary>
        /// Multiply
        /// </summary>
        Multiply,
        /// <summary>
        /// Divide
        /// </summary>
        Divide,
        /// <summary>
        /// Add
        /// </summary>
        Add,
        /// <summary>
        /// Substract
        /// </summary>
        Substract,
        /// <summary>
        /// Set a MinMax range
        /// </summary>
        MinMax
    }

    /// <summary>
    /// Members combine as bits, for example Bold | Italic is 3. Regular is 0, so it cannot be
    /// tested with HasFlag.
    /// </summary>
    [Flags]
    public enum FontStyle : int
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8,
    }
}
