/*
 * Push commands for the encoders: each parameter reuses an encoder's tag, so a press sends state
 * events under the same tag as that encoder's turns. Touch events are only logged.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public class EncodersButtons : IXRORENButton
    {
        public EncodersButtons()
        {
            // x from 1 to 2 and y from 1 to 3 give six parameters, LPDE_1_1 to LPDE_2_3.
            for (int x = 1; x < 3; x++)
            {
                for (int y = 1; y < 4; y++)
                {
                    this.AddParameter($"LPDE_{x}_{y}", $"{(x == 1 ? "Left" : "Right")} Encoder {y} Press", "Encoders");
                }
            }
        }

        protected override bool ProcessTouchEvent(string actionParameter, DeviceTouchEvent touchEvent)
        {
            PluginLog.Info($"ProcessTouchEvent2 {actionParameter} {touchEvent.DeviceId} {touchEvent.ControlId} {touchEvent.EventType} {touchEvent.DeltaX} {touchEvent.DeltaY}");
            return true;
        }
    }
}
