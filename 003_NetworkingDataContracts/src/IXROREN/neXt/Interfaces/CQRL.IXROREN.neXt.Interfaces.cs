/*
 * Holds the shared enumerations and one constants class of the IXROREN neXt interfaces: device and
 * input kinds, event actions, comparators and value operations, colors, priorities, directories
 * and scopes. None of these types has behavior. Each enum only fixes the integer that a name maps
 * to, so any code that stores or sends these as numbers depends on the declared values staying
 * unchanged. Some types are bit sets, and only some of those carry the Flags attribute. Several
 * also combine a marker bit with a base value, as the comments below trace.
 */
namespace IXROREN.neXt.Interfaces
{
    using System;
    using IXROREN.neXt.Interfaces.Events;
    using System.Diagnostics;

    public enum ACTIONRESULT
    {
        CONTINUE = 0,
        CONTINUE_FINAL = 1,
        FINAL = 2,
        FAILURE = 3,
    }
    public enum APPLICATION_DIRECTORY
    {
        DIRECTORY_INSTALL = 0,
        DIRECTORY_APPDATA = 1,
        DIRECTORY_DOCUMENTS = 2,
        DIRECTORY_PRIVATE = 3,
        DIRECTORY_CONFIGURATION = 4,
        DIRECTORY_LOG = 5,
        DIRECTORY_GAUGES = 6,
        DIRECTORY_PROFILES = 7,
        DIRECTORY_SCRIPTS = 8,
        DIRECTORY_CACHE = 9,
        DIRECTORY_APPDATAFIXED = 10,
    }
    public enum AxisCurveResponseType
    {
        None = 0,
        Multiplier = 1,
        Values = 2,
    }
    public enum AxisCurveShapeType
    {
        Bezier = 0,
        Cardinal = 1,
    }
    public enum CustomExpressionTypes
    {
        Expression = 0,
        Script = 1,
    }
    public enum DEVICEPOWER
    {
        Enable = 0,
        Disable = 1,
        On = 2,
        Off = 3,
    }
    public enum DataProviderMapType
    {
        Data = 0,
        Control = 1,
        Toggle = 2,
        Exec = 3,
        RPC = 4,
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
        /// Button through ModeSwitch (0 to 4) match the same names in JoystickInputTypes, but the
        /// two enums differ after that. Here 5 is Switch, while in JoystickInputTypes 5 is Unkown,
        /// so a numeric cast between them keeps names only for 0 to 4.
        /// </summary>
        Unkown = 16,
    }
    public enum DisplayFormatting
    {
        RightToLeft = 0,
        LeftToRight = 1,
    }
    public enum EventOperations
    {
        Normal = 0,
        Multiply = 1,
        Divide = 2,
        Add = 3,
        Substract = 4,
        MinMax = 5,
    }
    /// <summary>
    /// The priorities are widely spaced numbers (0, 1000, 10000, 100000), leaving room between
    /// them, and All = 999999 is the largest value.
    /// </summary>
    public enum EventPriority
    {
        First = 0,
        High = 1000,
        Low = 10000,
        Last = 100000,
        All = 999999,
    }
    /// <summary>
    /// Values rise from None = 0 to Fatal = 5 as the names grow more severe.
    /// </summary>
    public enum EventSeverity
    {
        None = 0,
        Verbose = 1,
        Normal = 2,
        Warning = 3,
        Error = 4,
        Fatal = 5,
    }
    /// <summary>
    /// FLASHMODE is stored as a byte rather than an int.
    /// </summary>
    public enum FLASHMODE : byte
    {
        FLASHMODE_STATIC = 0,
        FLASHMODE_SLOW = 1,
        FLASHMODE_FAST = 2,
        FLASHMODE_FASTER = 3,
        FLASHMODE_ONCE = 4,
    }
    /// <summary>
    /// FontStyle is a bit set: Bold | Italic gives 3, and Regular = 0 means no bits are set.
    /// </summary>
    [Flags()]
    public enum FontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8,
    }
    public enum GaugeCompatibility
    {
        Saitek = 0,
        ESP = 1,
        IXROREN = 2,
    }
    public enum GaugeLicenseModel
    {
        NONE = 0,
        FREE = 1,
        LICENSE = 2,
        PROTECT = 3,
        REMOTE = 4,
    }
    public enum GaugePowerMode
    {
        Default = 0,
        AlwaysOn = 1,
        NoData = 2,
    }
    public enum InputModifier
    {
        None = 0,
        Pulse = 1,
        Repeat = 2,
        Toggle = 3,
        ShortPress = 4,
        LongPress = 5,
        LongPressLock = 6,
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
    public enum JoystickInputTypes
    {
        Button = 0,
        Axis = 1,
        HatSwitchButton = 2,
        VirtualHatSwitch = 3,
        ModeSwitch = 4,
        Unkown = 5,
    }
    public static class OptionNames
    {
        /// <summary>
        /// These constants are uppercase string keys for option names.
        /// </summary>
        public const string Sensitivity = "SENSITIVITY";
        public const string Name = "NAME";
    }
    public enum PANEL_BUTTONPOSITION
    {
        FIRST = 0,
        /// <summary>
        /// LAST is -1 and DROPDOWN is 1, so the declared order does not match numeric order.
        /// </summary>
        LAST = -1,
        DROPDOWN = 1,
    }
    /// <summary>
    /// BOTH = 3 equals SHORT | LONG (1 | 2), and OFF = 0 means neither bit is set.
    /// </summary>
    [Flags()]
    public enum PROGRAMMABLEBUTTONSTATUS
    {
        OFF = 0,
        SHORT = 1,
        LONG = 2,
        BOTH = 3,
    }
    public enum PanelDevicReadStatus
    {
        Success = 0,
        WaitTimedOut = 1,
        WaitFail = 2,
        NoDataRead = 3,
        ReadError = 4,
        NotConnected = 5,
    }
    public enum REMOTE_SOCKET_COMMAND
    {
        PushImage = 1,
        PushImageNonFlipped = 2,
        PushImageRaw = 3,
        PushImageRawNonFlipped = 4,
        LedChange = 5,
    }
    public enum IXRORENBooleanValue
    {
        /// <summary>
        /// ON = 1 is declared before OFF = 0, but default(IXRORENBooleanValue) is still OFF.
        /// </summary>
        ON = 1,
        OFF = 0,
    }
    public enum IXRORENButtonLight
    {
        OFF = 0,
        BUTTON_SHORT_ON = 1,
        BUTTON_SHORT_OFF = 2,
        BUTTON_LONG_ON = 3,
        BUTTON_LONG_OFF = 4,
        ON = 5,
    }
    public enum IXRORENColors
    {
        OFF = 0,
        GREEN = 1,
        YELLOW = 2,
        RED = 4,
        /// <summary>
        /// The blink values are the plain colors with 0xF000 added as bits. GREENBLINK = 61441 =
        /// 0xF001 = 0xF000 | GREEN, YELLOWBLINK = 0xF002 and REDBLINK = 0xF004. The plain colors
        /// are 1, 2 and 4, so they do not overlap.
        /// </summary>
        GREENBLINK = 61441,
        YELLOWBLINK = 61442,
        REDBLINK = 61444,
    }
    public enum IXRORENConditionBinding
    {
        AND = 0,
        OR = 1,
    }
    public enum IXRORENConditionType
    {
        CONDITION = 0,
        EVENT = 1,
    }
    /// <summary>
    /// ALL = 3 equals OFFSET | CONTROL (1 | 2). The enum has no zero member, so
    /// default(IXRORENDefinitionTypes) has no name.
    /// </summary>
    [Flags()]
    public enum IXRORENDefinitionTypes
    {
        OFFSET = 1,
        CONTROL = 2,
        ALL = 3,
    }
    /// <summary>
    /// UNKNOWN = 0 is the default value, and DONOTHING = 1 is a separate, explicit choice.
    /// </summary>
    public enum IXRORENEventActions
    {
        UNKNOWN = 0,
        DONOTHING = 1,
        DATA = 2,
        CONTROL = 3,
        AXIS = 4,
        PREDEFINED_AXIS = 5,
        JOYSTICK = 6,
        KEYBOARD = 7,
        PLATECOLOR = 8,
        LEDCOLOR = 9,
        CHANGESTATE = 10,
        SCRIPT = 11,
        DELAY = 12,
        COMMAND = 13,
        BUTTONLIGHT = 14,
        DISPLAY = 15,
        BUTTONMODE = 16,
        PLAYSOUND = 17,
        VIRTUALJOYSTICK = 18,
        TEXT2SPEECH = 19,
        SEPERATOR = 20,
        PLATEIMAGE = 21,
        PLATELABEL = 22,
        SWITCHWINDOW = 23,
        EXTERNAL = 24,
        RESTCALL = 25,
        LAYERMODE = 26,
    }
    /// <summary>
    /// None is the last member, with value 19, not 0, so default(IXRORENEventValueComparator) is
    /// Equals. The Str members (14 to 17) compare strings, while Range and NotRange sit apart at 13
    /// and 18.
    /// </summary>
    public enum IXRORENEventValueComparator
    {
        Equals = 0,
        Unequal = 1,
        Less = 2,
        LessOrEqual = 3,
        Greater = 4,
        GreaterOrEqual = 5,
        Mask = 6,
        Not = 7,
        AnyBitSet = 8,
        IsBitSet = 9,
        IsBitNotSet = 10,
        Ignore = 11,
        Always = 12,
        Range = 13,
        StrEquals = 14,
        StrNotEquals = 15,
        StrContains = 16,
        StrNotContains = 17,
        NotRange = 18,
        None = 19,
    }
    public enum IXRORENKeyboardOption
    {
        PRESSANDRELEASE = 0,
        PRESS = 1,
        RELEASE = 2,
    }
    public enum IXRORENSoundOperation
    {
        Play = 0,
        Playloop = 1,
        Stop = 2,
    }
    public enum IXRORENSwitchTypes
    {
        UNKNOWN = 0,
        /// <summary>
        /// PUSHBUTTON = 268435457 = 0x10000001, which is ZZ_HAS_MODE (0x10000000) |
        /// PUSHBUTTON_NOMODE (1). Masking off ZZ_HAS_MODE therefore turns PUSHBUTTON into
        /// PUSHBUTTON_NOMODE. The other kinds are separate powers of two, although the enum has no
        /// Flags attribute.
        /// </summary>
        PUSHBUTTON = 268435457,
        PUSHBUTTON_NOMODE = 1,
        SWITCH = 2,
        ENCODER = 4,
        LED = 8,
        DISPLAY = 16,
        VALUESWITCH = 32,
        LED_3COL = 64,
        LED_MULTICOL = 128,
        ZZ_HAS_MODE = 268435456,
    }
    /// <summary>
    /// Set through ToggleBit work on numbers, AppendChars through ClearChars work on strings, and
    /// the SetEventValue members from 9 to 14 are variants that take the triggering event's value.
    /// </summary>
    public enum IXRORENValueOperation
    {
        Set = 0,
        Increment = 1,
        Decrement = 2,
        SetBit = 3,
        ClearBit = 4,
        ToggleBit = 5,
        AppendChars = 6,
        DeleteChars = 7,
        ClearChars = 8,
        SetEventValue = 9,
        SetEventValue_Inverted = 10,
        SetEventValue_Normalized = 11,
        SetEventValue_Normalized_Inverted = 12,
        SetEventValue_AxisValue = 13,
        SetEventValue_AxisPercent = 14,
    }
    public enum STARTUPFLOW
    {
        FIRST = 0,
        LAST = 1,
        FINAL = 2,
    }
    public enum SimulationGamestate
    {
        Menu = 0,
        Loading = 1,
        Briefing = 2,
        Flying = 3,
    }
    /// <summary>
    /// SESSION = 0 is the default scope.
    /// </summary>
    public enum VARIABLE_SCOPE
    {
        SESSION = 0,
        PROFILE = 1,
        GAUGE = 2,
        DEVICE = 3,
        EVENT = 4,
        PRIVATE = 5,
        DONOTUSE = 6,
    }
    public enum VirtualJoystickAction
    {
        VJOY_BUTTON = 0,
        VJOY_AXIS = 1,
        VJOY_DISCRETE_HAT = 2,
        VJOY_CONTINUOUS_HAT = 3,
    }
    public enum VirtualJoystickButtonMode
    {
        NONE = 0,
        PRESS = 1,
        TRIGGER = 2,
        RELEASE = 3,
        PRESSANDRELEASE = 4,
        RESPONSECURVE = 5,
        CUSTOM = 6,
    }
    /// <summary>
    /// XPLANE_ROLE is stored as an unsigned 32-bit integer, and UNKOWN = 0 is its default.
    /// </summary>
    public enum XPLANE_ROLE : uint
    {
        UNKOWN = 0,
        MASTER = 1,
        VISUAL = 2,
        IOS = 3,
    }
    public enum XmlSerilizationPurpose
    {
        Normal = 0,
        Export = 1,
        Cloning = 2,
    }
}
