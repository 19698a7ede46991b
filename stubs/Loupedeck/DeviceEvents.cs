// Stand-in for the Loupedeck plugin API: the device events the service hands to actions, with the members the
// plug-in reads.
namespace Loupedeck
{
    using System;

    public enum DeviceButtonEventType
    {
        None,
        Press,
        Release,
        LongPress,
        LongPressRepeated
    }

    public enum DeviceTouchEventType
    {
        None,
        TouchDown,
        TouchUp,
        Press,
        Tap,
        DoubleTap,
        LongPress,
        LongPressWithSwipe,
        SwipeHorizontal,
        SwipeVertical,
        SwipeContinous
    }

    public abstract class DeviceEvent
    {
        public String DeviceId { get; set; } = "LOUPEDECK";

        public String ControlId { get; set; }
    }

    public class DeviceButtonEvent2 : DeviceEvent
    {
        public DeviceButtonEventType EventType { get; set; }
    }

    public class DeviceEncoderEvent : DeviceEvent
    {
        public Int32 Clicks { get; set; }
    }

    public class DeviceTouchEvent : DeviceEvent
    {
        public DeviceTouchEventType EventType { get; set; }

        public Int32 DeltaX { get; set; }

        public Int32 DeltaY { get; set; }

        public Int64 TimeStamp { get; set; }
    }
}
