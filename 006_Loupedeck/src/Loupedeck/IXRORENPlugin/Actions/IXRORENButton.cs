/*
 * Base for push-button commands whose parameter is the remote tag. Button events become remote
 * events under that tag, and the face image is whatever IXRORENPlugin currently holds for it. Both
 * overrides are sealed, so subclasses only add parameters.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    using System;
    using IXROREN.Interfaces.Remote;

    public abstract class IXRORENButton : PluginDynamicCommand
    {
        public IXRORENButton() : base(DeviceType.NONE)
        {
        }
        protected sealed override Boolean ProcessButtonEvent2(String actionParameter, DeviceButtonEvent2 buttonEvent)
        {
            // Press sends state 1, Release sends state 0 and a repeated long press sends the
            // PRESSREPEAT trigger; other event types send nothing but are still reported handled.
            switch (buttonEvent.EventType)
            {
                case DeviceButtonEventType.Press:
                    IXRORENPlugin.SendRemoteEvent(new RemoteStateEvent(actionParameter, 1));
                    break;
                case DeviceButtonEventType.LongPressRepeated:
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent(actionParameter, "PRESSREPEAT"));
                    break;
                case DeviceButtonEventType.Release:
                    IXRORENPlugin.SendRemoteEvent(new RemoteStateEvent(actionParameter, 0));
                    break;
            }
            PluginLog.Verbose($"ProcessButtonEvent2 {this.GetType().Name} {actionParameter} {buttonEvent.DeviceId} {buttonEvent.ControlId} {buttonEvent.EventType}");
            return true;
        }
        protected sealed override BitmapImage GetCommandImage(String actionParameter, PluginImageSize imageSize)
        {
            PluginLog.Verbose($"GetCommandImage3 {actionParameter} {imageSize}");
            // No local cache: each draw builds the bitmap from the stored data, or gets the empty
            // image when the tag has none.
            return IXRORENPlugin.GetButtonImage(actionParameter, out _);
        }
    }
}
