// Stand-in for the Loupedeck plugin API: the dynamic command and adjustment base classes with the members the
// plug-in calls or overrides. The service creates the actions and calls their overrides; the Deliver* methods,
// GetActionImage and ImageChanged are that host side for the example and the tests.
namespace Loupedeck
{
    using System;
    using System.Collections.Generic;

    public enum DeviceType
    {
        NONE = 0,
        Undefined = NONE,
        Loupedeck
    }

    public enum PluginImageSize
    {
        None,
        Width60,
        Width90,
        Width116
    }

    public abstract class PluginAction
    {
        private readonly List<String> parameters = new List<String>();

        protected PluginAction(String displayName, String description, String groupName)
        {
            this.DisplayName = displayName;
            this.Description = description;
            this.GroupName = groupName;
        }

        public String Name => this.GetType().FullName;

        public String DisplayName { get; set; }

        public String Description { get; set; }

        public String GroupName { get; set; }

        public IReadOnlyList<String> Parameters => this.parameters;

        /// <summary>
        /// Host side: the action asked for its image to be drawn again.
        /// </summary>
        public event EventHandler ImageChanged;

        public void AddParameter(String name, String displayName, String groupName) => this.parameters.Add(name);

        protected void ActionImageChanged() => this.ImageChanged?.Invoke(this, EventArgs.Empty);

        protected virtual Boolean ProcessTouchEvent(String actionParameter, DeviceTouchEvent touchEvent) => false;

        protected virtual BitmapImage GetCommandImage(String actionParameter, PluginImageSize imageSize) => null;

        protected virtual String GetCommandDisplayName(String actionParameter, PluginImageSize imageSize) => this.DisplayName;

        public Boolean DeliverTouchEvent(String actionParameter, DeviceTouchEvent touchEvent) => this.ProcessTouchEvent(actionParameter, touchEvent);

        public virtual BitmapImage GetActionImage(String actionParameter, PluginImageSize imageSize) => this.GetCommandImage(actionParameter, imageSize);
    }

    public abstract class PluginDynamicCommand : PluginAction
    {
        /// <summary>
        /// A command with parameters added by AddParameter.
        /// </summary>
        protected PluginDynamicCommand(DeviceType supportedDevice) : base(null, null, null)
        {
        }

        protected PluginDynamicCommand(String displayName, String description, String groupName, DeviceType supportedDevice)
            : base(displayName, description, groupName)
        {
        }

        protected virtual void RunCommand(String actionParameter)
        {
        }

        protected virtual Boolean ProcessButtonEvent2(String actionParameter, DeviceButtonEvent2 buttonEvent) => false;

        /// <summary>
        /// Host side: a button event; a press that the action does not handle runs the command.
        /// </summary>
        public Boolean DeliverButtonEvent(String actionParameter, DeviceButtonEvent2 buttonEvent)
        {
            if (this.ProcessButtonEvent2(actionParameter, buttonEvent))
            {
                return true;
            }
            if (buttonEvent.EventType == DeviceButtonEventType.Press)
            {
                this.RunCommand(actionParameter);
            }
            return false;
        }
    }

    public abstract class PluginDynamicAdjustment : PluginAction
    {
        protected PluginDynamicAdjustment(String displayName, String description, String groupName, Boolean hasReset, DeviceType supportedDevice)
            : base(displayName, description, groupName)
        {
        }

        public Boolean AutoRepeatOnLongPress { get; private set; } = true;

        public void SetAutoRepeatOnLongPress(Boolean autoRepeat) => this.AutoRepeatOnLongPress = autoRepeat;

        protected virtual Boolean ProcessEncoderEvent(String actionParameter, DeviceEncoderEvent encoderEvent) => false;

        protected virtual String GetAdjustmentValue(String actionParameter) => null;

        protected virtual BitmapImage GetAdjustmentImage(String actionParameter, PluginImageSize imageSize) => null;

        public Boolean DeliverEncoderEvent(String actionParameter, DeviceEncoderEvent encoderEvent) => this.ProcessEncoderEvent(actionParameter, encoderEvent);

        public override BitmapImage GetActionImage(String actionParameter, PluginImageSize imageSize) => this.GetAdjustmentImage(actionParameter, imageSize);
    }
}
