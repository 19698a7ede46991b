/*
 * Turns touches on a Loupedeck touch button into named remote events and serves the button image
 * fetched from the plugin. ProcessTouchEvent maps each touch type to an event string sent under
 * ButtonID, and swipes and double taps are also sent under LPDB_G. Images pass through a dirty
 * flag: RaiseImageChanged clears the per-size cache and sets the flag, a throttled handler then
 * signals the change, and GetCommandImage fetches again and clears the flag.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    using System;
    using System.Collections.Concurrent;

    using IXROREN.Interfaces.Remote;
    using IXROREN.neXt.Interfaces;
    using IXROREN.neXt.Interfaces.Events;

    public abstract class TouchButtons : PluginDynamicCommand, ISPADImageAction
    {
        public string ButtonID
        {
            get; set;
        } = "NONE";

        /// <summary>
        /// Starts true so the first GetCommandImage call fetches; RaiseImageChanged sets it and a
        /// fetch clears it.
        /// </summary>
        private ThreadSafeBool NeedNewImage = new ThreadSafeBool(true);
        /// <summary>
        /// Holds the last fetched image for each size; all sizes store the same image, since
        /// GetButtonImage takes no size.
        /// </summary>
        private ConcurrentDictionary<PluginImageSize, BitmapImage> _Images = new();

        private enum SwipeDirection { None, LEFT, RIGHT, UP, DOWN };
        /// <summary>
        /// Direction and timestamp of the last continuous swipe that passed the threshold, used to
        /// send one event per change of direction.
        /// </summary>
        private SwipeDirection _LastSwipeDirection = SwipeDirection.None;
        private long _LastSwipeTick = 0;

        private ThrottledCustomEventHandler<long> throttledCustomEventHandler = null;

        public TouchButtons(string name)
            : base(name, null, "Touch Buttons", DeviceType.Undefined)
        {
            // Built before the registration below, because RaiseImageChanged calls it with no null
            // check; it gets a 100 ms span, and its callback ignores the id.
            throttledCustomEventHandler = new ThrottledCustomEventHandler<long>((l) =>
            {
                this.ActionImageChanged();
            }, TimeSpan.FromMilliseconds(100));

            // Set before RegisterImageMap so the plugin registers the real name instead of the
            // NONE default.
            ButtonID = name;

            IXRORENPlugin.RegisterImageMap(ButtonID, this.Name, false, this);
        }

        protected override string GetCommandDisplayName(string actionParameter, PluginImageSize imageSize)
        {
            return ButtonID;
        }

        protected override void RunCommand(string actionParameter)
        {
            base.RunCommand(actionParameter);
        }

        protected override bool ProcessTouchEvent(string actionParameter, DeviceTouchEvent touchEvent)
        {
            switch (touchEvent.EventType)
            {
                case DeviceTouchEventType.Press:
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent(ButtonID, "RELEASE"));
                    break;
                case DeviceTouchEventType.LongPress:
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent(ButtonID, "PRESSLONG"));
                    break;
                case DeviceTouchEventType.TouchDown:
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent(ButtonID, "PRESS"));
                    break;
                case DeviceTouchEventType.LongPressWithSwipe:
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent(ButtonID, "PRESSSHORT"));
                    break;
                case DeviceTouchEventType.Tap:
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent(ButtonID, "PRESSSHORT"));
                    break;
                case DeviceTouchEventType.SwipeHorizontal:
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent(ButtonID, "SWIPE_" + (touchEvent.DeltaX > 0 ? "RIGHT" : "LEFT")));
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent("LPDB_G", "SWIPE_" + (touchEvent.DeltaX > 0 ? "RIGHT" : "LEFT")));
                    break;
                case DeviceTouchEventType.SwipeVertical:
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent(ButtonID, "SWIPE_" + (touchEvent.DeltaY < 0 ? "UP" : "DOWN")));
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent("LPDB_G", "SWIPE_" + (touchEvent.DeltaY < 0 ? "UP" : "DOWN")));
                    break;
                case DeviceTouchEventType.SwipeContinous:

                    // A gap of more than 200 timestamp units since the last qualifying swipe
                    // forgets the direction, so a new swipe the same way is sent again.
                    if (touchEvent.TimeStamp > _LastSwipeTick + 200)
                    {
                        _LastSwipeDirection = SwipeDirection.None;
                    }

                    // Horizontal wins when both axes move, so DeltaX 15 with DeltaY 30 gives
                    // RIGHT; moves of 10 or less on both axes are ignored and leave the tick
                    // unchanged.
                    if (Math.Abs(touchEvent.DeltaX) > 10)
                    {
                        _LastSwipeTick = touchEvent.TimeStamp;

                        var newDir = touchEvent.DeltaX > 0 ? SwipeDirection.RIGHT : SwipeDirection.LEFT;

                        // Only a change of direction sends; a swipe that keeps going the same way
                        // keeps refreshing the tick, so it produces one event.
                        if (newDir != _LastSwipeDirection)
                        {
                            _LastSwipeDirection = newDir;
                            IXRORENPlugin.SendRemoteEvent(new RemoteEvent(ButtonID, "SWIPE_" + (touchEvent.DeltaX > 0 ? "RIGHT" : "LEFT")));
                            IXRORENPlugin.SendRemoteEvent(new RemoteEvent("LPDB_G", "SWIPE_" + (touchEvent.DeltaX > 0 ? "RIGHT" : "LEFT")));
                        }
                    }
                    else if (Math.Abs(touchEvent.DeltaY) > 10)
                    {
                        _LastSwipeTick = touchEvent.TimeStamp;

                        var newDir = touchEvent.DeltaY < 0 ? SwipeDirection.UP : SwipeDirection.DOWN;

                        if (newDir != _LastSwipeDirection)
                        {
                            _LastSwipeDirection = newDir;
                            IXRORENPlugin.SendRemoteEvent(new RemoteEvent(ButtonID, "SWIPE_" + (touchEvent.DeltaY < 0 ? "UP" : "DOWN")));
                            IXRORENPlugin.SendRemoteEvent(new RemoteEvent("LPDB_G", "SWIPE_" + (touchEvent.DeltaY < 0 ? "UP" : "DOWN")));
                        }
                    }
                    break;
                case DeviceTouchEventType.DoubleTap:
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent(ButtonID, "DOUBLETAP"));
                    IXRORENPlugin.SendRemoteEvent(new RemoteEvent("LPDB_G", "DOUBLETAP"));
                    break;
                case DeviceTouchEventType.None:
                    break;
            }

            // Every event, including None and unmatched types, is logged and reported as handled
            // by returning true.
            PluginLog.Info($"ProcessTouchEvent {ButtonID} {touchEvent.DeviceId} {touchEvent.ControlId} {touchEvent.EventType} {touchEvent.DeltaX} {touchEvent.DeltaY}");

            return true;
        }

        protected override BitmapImage GetCommandImage(string actionParameter, PluginImageSize imageSize)
        {
            BitmapImage bitmapImage;
            // The flag alone covers only the first size drawn after a change; the TryGetValue miss
            // on the cleared cache makes the sizes drawn later fetch as well.
            if (NeedNewImage || !_Images.TryGetValue(imageSize, out bitmapImage))
            {
                BitmapImage image = IXRORENPlugin.GetButtonImage(ButtonID, out long id);
                PluginLog.Info($"GetCommandImage TouchButton {ButtonID} {imageSize} {image.IsValid()} {id}");
                _Images[imageSize] = image;
                NeedNewImage.Value = false;

                return BitmapImage.FromImageBase(image);
            }
            else
            {
                return BitmapImage.FromImageBase(bitmapImage);
            }
        }

        public bool IsDirty => NeedNewImage;

        public void RaiseImageChanged(long newId)
        {
            PluginLog.Info($"UpdateImage {ButtonID} {newId} {NeedNewImage}");

            // While a refresh is pending, further notifications are dropped until GetCommandImage
            // clears the flag.
            if (!NeedNewImage)
            {
                // every size fetches the new image once
                _Images.Clear();
                NeedNewImage.Value = true;
                // The callback ignores the id it is given and only signals the image change.
                throttledCustomEventHandler.HandleIncomingEvent(newId);
            }
        }
    }
}
