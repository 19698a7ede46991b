/*
 * Turns one rotary encoder into remote events and draws the image IXROREN.neXt supplies for its
 * tag. The constructor registers the instance with IXRORENPlugin, whose update loop later calls
 * RaiseImageChanged. That call clears the per-size cache, marks a new image as needed and
 * schedules a throttled redraw. The host's next image request then fetches from
 * IXRORENPlugin.GetButtonImage and clears the flag. IsDirty lets the update loop wait until that
 * fetch has happened.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    using System;
    using System.Collections.Concurrent;
    using IXROREN.Interfaces.Remote;
    using IXROREN.neXt.Interfaces.Events;

    /// <summary>
    /// Base for one rotary encoder. It sends turns under its tag and draws the image IXROREN.neXt
    /// sends for that tag, with one cached bitmap per image size.
    /// </summary>
    public abstract class Encoders : PluginDynamicAdjustment, ISPADImageAction
    {
        /// <summary>
        /// Tag used both as the source of sent events and as the key for the image lookup; the
        /// constructor always overwrites the "NONE" default.
        /// </summary>
        private string EncoderID { get; set; } = "NONE";
        /// <summary>
        /// Coalesces image-change notifications with a 100 ms span; its callback ignores the id and
        /// only asks the host to redraw through ActionImageChanged.
        /// </summary>
        private ThrottledCustomEventHandler<Int64> throttledCustomEventHandler;
        private ConcurrentDictionary<PluginImageSize, BitmapImage> _Images = new ConcurrentDictionary<PluginImageSize, BitmapImage>();
        /// <summary>
        /// Set by RaiseImageChanged and cleared by the first image fetch after it; IsDirty exposes
        /// it to the plugin's update loop.
        /// </summary>
        private ThreadSafeBool NeedNewImage = new ThreadSafeBool();

        public Encoders(string name, int x, int y) : base(name, null, "Encoders", false, DeviceType.NONE)
        {
            this.EncoderID = name;
            this.throttledCustomEventHandler = new ThrottledCustomEventHandler<long>((l) =>
            {
                this.ActionImageChanged();
            }, TimeSpan.FromMilliseconds(100));
            this.Description = (x == 1 ? "Left" : "Right") + " Encoder " + y.ToString();
            // Registers this instance as the tag's image callback; a later action with the same
            // tag replaces the registration.
            IXRORENPlugin.RegisterImageMap(name, this.GetType().FullName, true, this);
            base.SetAutoRepeatOnLongPress(false);
        }
        protected override Boolean ProcessEncoderEvent(String actionParameter, DeviceEncoderEvent encoderEvent)
        {
            // Only a negative click count selects counterclockwise, so 0 counts as clockwise; the
            // signed count travels as the value, e.g. -3 gives TUNER_COUNTERCLOCKWISE with -3.
            string trigger = "TUNER_CLOCKWISE";
            if (encoderEvent.Clicks < 0)
            {
                trigger = "TUNER_COUNTERCLOCKWISE";
            }
            // Sent only while the socket is connected; otherwise the turn is dropped.
            IXRORENPlugin.SendRemoteEvent(new RemoteEvent(EncoderID, trigger, encoderEvent.Clicks));
            PluginLog.Verbose($"ProcessEncoderEvent {EncoderID} {encoderEvent.Clicks}");
            return true;
        }
        protected override String GetAdjustmentValue(String actionParameter)
        {
            // No value text is shown next to the encoder.
            return "";
        }
        protected override BitmapImage GetAdjustmentImage(String actionParameter, PluginImageSize imageSize)
        {
            // ThreadSafeBool converts implicitly to bool; the flag forces a refetch even for a
            // size that is still stored.
            if (NeedNewImage || !_Images.TryGetValue(imageSize, out var bitmapImage))
            {
                var image = IXRORENPlugin.GetButtonImage(EncoderID, out var bitmapImageId);
                PluginLog.Info($"GetAdjustmentImage {EncoderID} {imageSize} {image?.IsValid()} {bitmapImageId}");
                // The cache keeps whatever GetButtonImage returned, including the empty fallback
                // when no data exists, so a fallback stays until the next RaiseImageChanged.
                _Images[imageSize] = image;
                NeedNewImage.Value = false;
                return BitmapImage.FromImageBase(image);
            }
            return BitmapImage.FromImageBase(bitmapImage);
        }
        protected override BitmapImage GetCommandImage(String actionParameter, PluginImageSize imageSize)
        {
            // Same lookup as GetAdjustmentImage, sharing its cache and flag, for when the host
            // draws the action as a command.
            if (NeedNewImage || !_Images.TryGetValue(imageSize, out var bitmapImage))
            {
                var image = IXRORENPlugin.GetButtonImage(EncoderID, out var bitmapImageId);
                PluginLog.Info($"GetCommandImage Encoder {EncoderID} {imageSize} {image?.IsValid()} {bitmapImageId}");
                _Images[imageSize] = image;
                NeedNewImage.Value = false;
                return BitmapImage.FromImageBase(image);
            }
            return BitmapImage.FromImageBase(bitmapImage);
        }

        /// <summary>
        /// Called from the plugin's update loop after a new image arrives and on disconnect; the id
        /// is only logged and passed to the throttled handler.
        /// </summary>
        public void RaiseImageChanged(long newId)
        {
            PluginLog.Info($"UpdateEncoderImage {EncoderID} {newId} {NeedNewImage}");
            // every size fetches the new image once
            _Images.Clear();
            NeedNewImage.Value = true;
            throttledCustomEventHandler.HandleIncomingEvent(newId);
        }

        protected override bool ProcessTouchEvent(string actionParameter, DeviceTouchEvent touchEvent)
        {
            PluginLog.Info($"ProcessTouchEvent {EncoderID} {touchEvent.DeviceId} {touchEvent.ControlId} {touchEvent.EventType} {touchEvent.DeltaX} {touchEvent.DeltaY}");
            return true;
        }

        /// <summary>
        /// True from RaiseImageChanged until the next image fetch; the plugin's update loop spins
        /// on this for up to one second.
        /// </summary>
        public bool IsDirty => NeedNewImage;
    }
}
