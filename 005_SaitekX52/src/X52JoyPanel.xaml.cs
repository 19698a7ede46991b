/*
 * Runs the joystick half of the X52 as a WPF panel. RegisterJoystick walks the configured switches
 * for this sub-panel, names the matching device inputs, hooks button and axis handlers, and
 * records each variable in X52_VARS, which GetPanelVariables reports. Button and hat events pass
 * through ButtonAction, which highlights the matching canvas elements, sets a host variable to 1
 * or 0 and, for live input, raises a PRESS or RELEASE event. Axis changes build an AxisEventValue
 * and raise VALUE. Mode switches store and broadcast the mode, and a __MODEREPORT__ request
 * rebroadcasts it. NamePrefix stays empty until RegisterJoystick sets it, so variable names depend
 * on that call having run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Linq;
using IXROREN.neXt.Interfaces;
using IXROREN.neXt.Interfaces.DevicesConfiguration;
using System.Collections.Generic;
using IXROREN.neXt.Interfaces.Events;
using IXROREN.neXt.Interfaces.Profile;
using Saitek.PanelBase;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Diagnostics;

namespace Saitek.X52
{
    public partial class X52JoyPanel : PanelBaseControl
    {
        private static SolidColorBrush Transparentbrush = new SolidColorBrush(Colors.Transparent);
        private static SolidColorBrush Hilightbrush = new SolidColorBrush(Colors.Yellow);
        /// <summary>
        /// A set, so inputs that resolve to the same name add only one variable. RegisterJoystick
        /// fills it.
        /// </summary>
        public HashSet<string> X52_VARS = new HashSet<string>();
        /// <summary>
        /// The InputMode of the last mode switch pressed. It stays 0 until the first press and is
        /// what __MODEREPORT__ replies with.
        /// </summary>
        private int currentMode = 0;
        string NamePrefix = "";

        public override void InitializePanel()
        {
            InitializeComponent();
            SetBaseCanvas(X52PanelCanvas);
            DoesSupportVirtualPower = false;
            SetIgnoreDeviceTurnedOff(true);

            // Without a valid license, the XAML text of RegOnlyFeature is used as a localization
            // key and the notice is shown.
            if (!ApplicationProxy.IsLicenseValid)
            {
                RegOnlyFeature.Text = LocalizedString(RegOnlyFeature.Text.ToString());
                RegOnlyFeature.Visibility = Visibility.Visible;
                return;
            }
        }

        public override IReadOnlyList<string> GetPanelVariables()
        {
            // ToList returns a copy, so later additions to the set do not change a list already
            // handed out.
            return X52_VARS.ToList();
        }

        public override void RegisterJoystick(IInputDevice joystick)
        {
            // With no device, nothing is hooked and the base registration is skipped too.
            if (joystick == null)
                return;
            NamePrefix = "X52_";
            var inputs = joystick.Inputs;
            var inputList = new List<string>();
            // Only switches whose InputSubPanel equals this panel's SubPanelID are processed; for
            // the joystick descriptors that is 1.
            foreach (var switchConfig in DeviceConfiguration.DeviceSwitches.Where(x => x.InputSubPanel == SubPanelID))
            {
                joystick.RegisterCustomIndex(switchConfig.InputID, switchConfig.InputID,false);
                // ModeSwitch_ButtonDown later looks the switch up again through the CustomName an
                // event carries.
                joystick.RegisterCustomName(switchConfig.InputID, switchConfig.Name);

                // Matches the input with the configured ID. For an InputBased switch it also
                // matches every hat-switch button whose ButtonGroup equals the switch's InputMode,
                // so InputMode 2 attaches all hat buttons in group 2.
                IEnumerable<IInput> toBeAttached = inputs.Where(x => x.ID == switchConfig.InputID || (switchConfig.InputType == JoystickInputTypes.InputBased && x.InputType == JoystickInputTypes.HatswitchButton && x.ButtonGroup == switchConfig.InputMode));
                if ((toBeAttached != null) && (toBeAttached.Count() != 0))
                {
                    foreach (IInput item in toBeAttached)
                    {
                        item.ButtonDown += yokeStatus_ButtonDown;
                        item.ButtonUp += yokeStatus_ButtonUp;
                        // Virtual inputs receive button handlers but no axis handler.
                        if (!item.IsVirtual)
                            item.AxisChanged += yokeStaus_AxisChanged;
                        // Each attached input becomes a variable named X52_ plus its CustomName,
                        // and a menu entry.
                        X52_VARS.Add(VariableFormat(item.CustomName));
                        inputList.Add(item.CustomName);
                    }
                    // A mode input was already attached above by its ID, so a press runs the
                    // ordinary button handler as well as ModeSwitch_ButtonDown.
                    if (switchConfig.InputType == JoystickInputTypes.Mode)
                    {
                        IInput modeInput = inputs.Where(x => x.ID == switchConfig.InputID).FirstOrDefault();
                        if (modeInput != null)
                        {
                            modeInput.HasPriority = true;
                            modeInput.ButtonDown += ModeSwitch_ButtonDown;
                            X52_VARS.Add(VariableFormat("MODE"));
                        }
                    }
                }
            }

            // Lets other components ask for the current mode at any time.
            ApplicationProxy.SubscribeToSystemEvent("__MODEREPORT__", OnSystemBroadcast, EventPriority.Highest);

            AddSwitchMenus(inputList, false);
            base.RegisterJoystick(joystick);
        }
        private void OnSystemBroadcast(object sender, ISPADEventArgs e)
        {
            if (e.EventName != "__MODEREPORT__")
                return;
            // Replies with the stored mode, not with a fresh read from the device.
            ApplicationProxy.Broadcast("__MODECHANGED__", VariableFormat("MODE"), currentMode);
        }


        private void ModeSwitch_ButtonDown(IInputDevice sender, AxisInputEventArgs e)
        {

            var switchConfig = DeviceConfiguration.GetDeviceSwitch(e.CustomName);
            // Events whose name matches no configured switch are ignored.
            if (switchConfig == null)
                return;

            // The mode goes to the panel variable, the device profile's DEVICE_MODE, the field and
            // then a broadcast, so listeners see the new value everywhere.
            HostControl.UpdatePanelVariable(VariableFormat("MODE"), switchConfig.InputMode);
            DeviceProfile.SetPrivateVariable("DEVICE_MODE", switchConfig.InputMode);
            currentMode = switchConfig.InputMode;
            ApplicationProxy.Broadcast("__MODECHANGED__", VariableFormat("MODE"), switchConfig.InputMode);
        }

        private void ShowSwitchAnimation(string tag, bool showImage, bool autoHide = false)
        {
            // Queues the visual change on the control's dispatcher and returns at once.
            Dispatcher.InvokeAsync(() =>
            {
                var switchTags = FindElementsByTag(BaseCanvas, tag, 0);
                foreach (var switchTag in switchTags)
                {
                    if (switchTag is InteractableCanvas canvaseToModify)
                    {

                        // An axis has no release event, so axis changes call Highlight instead of
                        // setting a color that would stay. Buttons set yellow on down and
                        // transparent on up.
                        if (showImage && autoHide)
                        {
                            canvaseToModify.Highlight();
                        }
                        else
                        {
                            canvaseToModify.InteractColor = showImage ? Colors.Yellow : Colors.Transparent;
                        }
                    }
                }
            });
        }

        public override void DeviceActivated()
        {
            base.DeviceActivated();
        }

        public override void DeviceDeactivated()
        {
            base.DeviceDeactivated();
        }

        public override IInput GetAttachedInput(string name)
        {
            if (InputDevice == null)
                return null;
            // Returns the first input whose CustomName equals name, or null when there is no
            // device or no match.
            return InputDevice.Inputs.Where(i => i.CustomName == name).FirstOrDefault();
        }

        private string ModeFormat(string baseName)
        {
            // Turns a null trigger into an empty string.
            return baseName ?? "";
        }

        private string VariableFormat(string baseName)
        {
            return $"{NamePrefix}{baseName}";
        }

        private void ButtonAction(string switchName,
            string trigger,
            string varName,
            bool isDown,
            bool isStatusUpdate)
        {
            ShowSwitchAnimation(switchName, isDown);

            // Status updates still refresh the highlight and the variable but raise no event.
            HostControl.UpdatePanelVariable(VariableFormat(varName), isDown ? 1 : 0);
            if (isStatusUpdate)
                return;
            RaiseEvent(switchName, new IXRORENEventArgs(switchName, ModeFormat(trigger)), true, false);

        }

        private void yokeStatus_ButtonUp(IInputDevice sender, AxisInputEventArgs e)
        {
            logger.Debug(()=> $"ButtonUP {e}");
            var switchName = e.CustomName;
            var trigger = "RELEASE";
            var varName = e.CustomName;
            if (e.Input.InputType == JoystickInputTypes.HatswitchButton)
            {
                // Hat buttons collapse into one HATSWITCH_<group> switch. The trigger is the
                // POVNames entry at the direction's integer value plus _RELEASE, and the variable
                // uses the button's Name rather than CustomName.
                var hatswitchButton = e.Input as IInputHatswitchButton;
                switchName = $"HATSWITCH_{hatswitchButton.ButtonGroup}";
                trigger = $"{POVNames[(int)hatswitchButton.HatDirection]}_RELEASE";
                varName = hatswitchButton.Name;
            }

            ButtonAction(switchName, trigger, varName, false, e.IsStatusUpdate);

        }

        private void yokeStatus_ButtonDown(IInputDevice sender, AxisInputEventArgs e)
        {
            logger.Debug(() => $"ButtonDOWN {e}");
            var switchName = e.CustomName;
            var trigger = "PRESS";
            var varName = e.CustomName;
            if (e.Input.InputType == JoystickInputTypes.HatswitchButton)
            {
                // Mirrors the release handler, with a _PRESS suffix.
                var hatswitchButton = e.Input as IInputHatswitchButton;
                switchName = $"HATSWITCH_{hatswitchButton.ButtonGroup}";
                trigger = $"{POVNames[(int)hatswitchButton.HatDirection]}_PRESS";
                varName = hatswitchButton.Name;
            }
            ButtonAction(switchName, trigger, varName, true, e.IsStatusUpdate);
        }

        private void yokeStaus_AxisChanged(IInputDevice sender, AxisInputEventArgs e)
        {
            logger.Debug(() => $"AxisChanged {e}");
            // NormalizedValue maps Value over 0..1 onto the bounds 16383 and -16383
            // (short.MaxValue / 2 in integer division). InvertedRawValue mirrors the raw value
            // inside the axis range: with minimum 0, maximum 1023 and raw 100 it is 923.
            // InvertedNormalizedValue applies the same mapping to 1 - Value.
            var axis = e.Input as IInputAxis;
            var axisValue = new AxisEventValue()
            {
                RawValue = e.RawValue,
                NormalizedValue = (int)axis.Rescale(axis.Value, 0.0f, 1.0f, short.MaxValue / 2, -short.MaxValue / 2),
                InvertedRawValue = axis.MaximumValue - e.RawValue + axis.MinimumValue,
                InvertedNormalizedValue = (int)axis.Rescale(1 - axis.Value, 0.0f, 1.0f, short.MaxValue / 2, -short.MaxValue / 2),
                AxisValue = axis.Value
            };
            ShowSwitchAnimation(e.CustomName, true, true);
            // The host variable takes whichever form GetVariableValue selects from the computed
            // set.
            HostControl.UpdatePanelVariable(VariableFormat(e.CustomName), axisValue.GetVariableValue());
            // The full value set and the raw reading travel with the VALUE event.
            RaiseEvent(e.CustomName, new IXRORENEventArgs(e.CustomName, "VALUE",axisValue,e.RawValue), false, false);
        }
    }
}
