/*
 * Links the device actions to IXROREN.neXt over a WebSocket. Load reads the configuration and
 * starts two background tasks. One reconnects every 10 seconds. The other drains a de-duplicating
 * queue of tags whose image changed, telling each registered action in turn and waiting for it to
 * fetch. Incoming RemoteImage messages are stored per tag, and actions turn the stored bytes into
 * bitmaps through GetButtonImage. Outgoing events go through SendRemoteEvent, which drops them
 * while disconnected.
 */
namespace Loupedeck.IXRORENPlugin
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Text.Json;
    using System.Threading;
    using System.Threading.Tasks;
    // This class contains the MAIN plugin functionality.
    public class IXRORENPlugin : Plugin
    {
        /// <summary>
        /// Read from pluginconfig.json next to the assembly. Its defaults are written there on
        /// first run and fill the URL's host, port and instance placeholders.
        /// </summary>
        public class IXRORENPluginConfiguration
        {
            public int IxrorenRemoteInstance { get; set; }
            public string IxrorenRemoteName { get; set; } = "127.0.0.1";
            public int IxrorenRemotePort { get; set; } = 28001;
            public string Loglevel { get; set; } = "Info";
        }

        /// <summary>
        /// Per-tag record of the action to notify and the id of the newest image received for that
        /// tag.
        /// </summary>
        private class ImageRegistration
        {
            public string ClassName { get; set; }
            public bool IsAdjustment { get; set; }
            public Actions.ISPADImageAction ImageActionCallback { get; set; }
            /// <summary>
            /// C# does not allow volatile on long, so the id is written and read through Interlocked.
            /// -1 means no image has arrived yet.
            /// </summary>
            public long CurrentImageId = -1;
            /// <summary>
            /// LastUpdate is set when an image arrives and LastUpdateRequest when the update loop
            /// notifies the action; both are read only for the ImageUpdate log line.
            /// </summary>
            public DateTime LastUpdate { get; set; } = DateTime.MinValue;
            public DateTime LastUpdateRequest { get; set; } = DateTime.MinValue;
        }

        /// <summary>
        /// Static so the static SendRemoteEvent and the actions can reach it; Unload disposes it
        /// and sets it to null.
        /// </summary>
        internal static WsClient IXRORENConnectSocket = new WsClient();
        /// <summary>
        /// Newest RemoteImage per tag, replaced on each arrival and emptied on disconnect so
        /// lookups fall back to the empty image.
        /// </summary>
        private static System.Collections.Concurrent.ConcurrentDictionary<string, IXROREN.Interfaces.Remote.RemoteImage> _ButtonImages = new System.Collections.Concurrent.ConcurrentDictionary<string, IXROREN.Interfaces.Remote.RemoteImage>();
        private static System.Collections.Concurrent.ConcurrentDictionary<string, BitmapImage> _ButtonImageCache = new System.Collections.Concurrent.ConcurrentDictionary<string, BitmapImage>();

        /// <summary>
        /// Filled by action constructors through RegisterImageMap and read by the message handler,
        /// the update loop and the disconnect handler; a repeated tag overwrites its entry.
        /// </summary>
        private static Dictionary<string, ImageRegistration> _ButtonImageMap = new Dictionary<string, ImageRegistration>();

        /// <summary>
        /// Held while clearing images on disconnect and while logging a page switch.
        /// </summary>
        private object loupeLock = new object();

        private System.Threading.Tasks.Task sdkRunnerTask;
        private System.Threading.Tasks.Task sdkUpdateTask;
        private System.Threading.CancellationTokenSource cancelSource;
        private string _IXRORENUrl = "ws://{0}:{1}/serialapi/73446714-7667-4062-88CA-D68920921DB9/LOUPEDECK/{2}";
        /// <summary>
        /// An image arriving several times for a tag before the loop reaches it still causes only
        /// one notification.
        /// </summary>
        UniqueQueue<string> updateQueue = new UniqueQueue<string>();
        /// <summary>
        /// Fallback bitmap built in Load from the inline base64 string; it is returned for unknown
        /// tags, missing data and failed decodes.
        /// </summary>
        static BitmapImage emptyImage;
        /// <summary>
        /// GetButtonImage runs each bitmap creation through this lock; the constructor assigns it.
        /// </summary>
        static IXROREN.neXt.Interfaces.ISmartLock bmLock;
        public string PluginMainDirectory => System.IO.Path.GetDirectoryName(AssemblyFilePath);
        public string PluginConfigurationFile => System.IO.Path.Combine(PluginMainDirectory, "pluginconfig.json");

        IXRORENPluginConfiguration pluginConfiguration = new IXRORENPluginConfiguration();
        /// <summary>
        /// Logging is wired up first, so the static helpers and the IXROREN.neXt library log through
        /// the host plugin log from the start.
        /// </summary>
        public IXRORENPlugin()
        {
            PluginLog.Init(this.Log);
            PluginResources.Init(this.Assembly);
            IXROREN.neXt.Interfaces.Logging.LogFactory.SetFactory(new LoupeLogFactory());
            bmLock = new IXROREN.neXt.Globals.SmartLockExternal("Louepedeck");

        }

        // Gets a value indicating whether this is an Universal plugin or an Application plugin.
        public override Boolean UsesApplicationApiOnly => true;

        // Gets a value indicating whether this is an API-only plugin.
        public override Boolean HasNoApplication => true;

        // This method is called when the plugin is loaded during the Loupedeck service start-up.
        public override void Load()
        {
            try
            {
                BitmapImage.TryCreateFromBase64String("iVBORw0KGgoAAAANSUhEUgAAAEgAAABICAYAAABV7bNHAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAArSURBVHhe7cEBDQAAAMKg909tDjcgAAAAAAAAAAAAAAAAAAAAAAAAAIALNVFIAAG+eBbVAAAAAElFTkSuQmCC", out emptyImage);
                PluginLog.Info($"Loading cfg={PluginConfigurationFile}");
                // On first run the defaults are written, so the read below always finds a file
                // unless the write failed; if parsing fails, the defaults in memory stay.
                if (!File.Exists(PluginConfigurationFile))
                {
                    if (JsonHelpers.TrySerializeAnyObject(pluginConfiguration, out var data))
                    {
                        File.WriteAllText(PluginConfigurationFile, data);
                    }
                }
                if (File.Exists(PluginConfigurationFile))
                {
                    if (JsonHelpers.TryDeserializeAnyObject<IXRORENPluginConfiguration>(File.ReadAllText(PluginConfigurationFile), out var cfg))
                    {
                        pluginConfiguration = cfg;
                    }
                }
                // The text must name a LogLevels member; any other value leaves the current log
                // level unchanged.
                if (System.Enum.TryParse<LogLevels>(pluginConfiguration.Loglevel, out var level))
                {
                    PluginLog.LogLevel = level;
                }
                IXRORENConnectSocket.TextMessageReceived += IXRORENConnectSocket_TextMessageReceived;
                IXRORENConnectSocket.ConnectionstatusChanged += IXRORENConnectSocket_ConnectionstatusChanged;
                // Status stays at error until the connection loop succeeds.
                OnPluginStatusChanged(Loupedeck.PluginStatus.Error, "No Connection to IXROREN.neXt");
                // Created before both tasks start, because each reads its token first thing.
                cancelSource = new CancellationTokenSource();
                sdkRunnerTask = System.Threading.Tasks.Task.Run(_IxrorenConnect);
                sdkUpdateTask = System.Threading.Tasks.Task.Run(_ImageUpdates);
            }
            catch (Exception ex)
            {
                // Any failure here is only logged; if it happens before the Task.Run calls,
                // neither loop runs.
                PluginLog.Warning(ex.ToString());
            }
        }
        public override void Unload()
        {
            try
            {
                IXRORENConnectSocket.Dispose();
                IXRORENConnectSocket = null;
                // Cancelling makes the pending delay waits in both loops throw; their outer catch
                // ends each task, so WaitAll returns. Any exception in Unload is swallowed.
                if (cancelSource != null)
                {
                    cancelSource.Cancel();
                    Task.WaitAll(sdkRunnerTask, sdkUpdateTask);
                }
                PluginLog.Deinit();
            }
            catch
            {
            }
        }

        /// <summary>
        /// e is false on disconnect. Images are cleared so GetButtonImage returns the empty image,
        /// then every registered action is notified with its last id so it redraws.
        /// </summary>
        private void IXRORENConnectSocket_ConnectionstatusChanged(WsClient sender, bool e)
        {
            if (!e)
            {
                lock (loupeLock)
                {
                    _ButtonImages.Clear();
                    foreach (var registration in _ButtonImageMap.Values)
                    {
                        registration.ImageActionCallback?.RaiseImageChanged(Interlocked.Read(ref registration.CurrentImageId));
                    }
                }
            }
        }
        /// <summary>
        /// Every 10 seconds, if disconnected, connects, queries pages with id 1 and reports Ok. A
        /// failed attempt is logged at verbose level, skipping the query and the Ok status, and is
        /// retried next round.
        /// </summary>
        private void _IxrorenConnect()
        {
            try
            {
                var sdkCancel = cancelSource.Token;
                TimeSpan updateTimeout = TimeSpan.FromSeconds(10);

                while (!sdkCancel.IsCancellationRequested)
                {
                    try
                    {
                        if (!IXRORENConnectSocket.IsConnected)
                        {
                            OnPluginStatusChanged(Loupedeck.PluginStatus.Error, "No Connection to IXROREN.neXt");
                            PluginLog.Debug("Trying to connect to IXROREN.neXt");
                            // Blocks this task until the connect finishes or the token is
                            // cancelled.
                            IXRORENConnectSocket.ConnectAsync(string.Format(_IXRORENUrl, pluginConfiguration.IxrorenRemoteName, pluginConfiguration.IxrorenRemotePort, pluginConfiguration.IxrorenRemoteInstance), sdkCancel).Wait(sdkCancel);
                            var queryPages = new IXROREN.Interfaces.Remote.RemoteQueryPages { Id = 1 };
                            SendRemoteEvent(queryPages);
                            PluginLog.Info("Conection established");
                            OnPluginStatusChanged(Loupedeck.PluginStatus.Ok, "Connection established");
                        }
                    }
                    catch (Exception ex)
                    {   
                        PluginLog.Verbose(ex.Message);
                    }
                    Task.Delay(updateTimeout).Wait(sdkCancel);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Every 100 ms, drains the queue one tag at a time. Each action is notified and given up
        /// to one second to fetch its image before the next tag is handled.
        /// </summary>
        private void _ImageUpdates()
        {
            try
            {
                var sdkCancel = cancelSource.Token;
                TimeSpan updateTimeout = TimeSpan.FromMilliseconds(100);
                while (!sdkCancel.IsCancellationRequested)
                {
                    try
                    {
                        // Count is checked first because Dequeue throws on an empty queue; this is
                        // the only place that dequeues.
                        while (updateQueue.Count > 0 && !sdkCancel.IsCancellationRequested)
                        {
                            var tag = updateQueue.Dequeue();
                            // Tags with no registration are dropped here; button tags such as
                            // LPDB_1 never register, so only encoders are notified.
                            if (_ButtonImageMap.TryGetValue(tag, out var registration))
                            {
                                PluginLog.Info($"ImageUpdate {tag} {registration.CurrentImageId} {DateTime.Now - registration.LastUpdate} {DateTime.Now - registration.LastUpdateRequest}");
                                registration.LastUpdateRequest = DateTime.Now;
                                registration.ImageActionCallback.RaiseImageChanged(Interlocked.Read(ref registration.CurrentImageId));
                                // IsDirty clears once the action has fetched its new image. On
                                // timeout the tag is queued again, so this same inner loop retries
                                // it right away until the loop is cancelled.
                                if (!SpinWait.SpinUntil(() => !registration.ImageActionCallback.IsDirty, 1000))
                                {
                                    PluginLog.Error("Timeout in ImageUpdate for " + tag);
                                    updateQueue.Enqueue(tag);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        PluginLog.Verbose(ex.Message);
                    }
                    Task.Delay(updateTimeout).Wait(sdkCancel);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Called from the Encoders constructor; the last registration for a tag wins.
        /// </summary>
        internal static void RegisterImageMap(string tag, string handlerActionClass, bool isAdjustmentEncoder, Actions.ISPADImageAction action)
        {
            PluginLog.Verbose("RegisterImageMap " + tag + " " + handlerActionClass);
            _ButtonImageMap[tag] = new ImageRegistration { ClassName = handlerActionClass, IsAdjustment = isAdjustmentEncoder, ImageActionCallback = action };
        }
        /// <summary>
        /// The text is parsed once as RemoteAction to read Type and Error, then parsed again as the
        /// concrete type named by Type. A message carrying an Error is only logged.
        /// </summary>
        private void IXRORENConnectSocket_TextMessageReceived(WsClient sender, string e)
        {
            if (JsonHelpers.TryDeserializeAnyObject<IXROREN.Interfaces.Remote.RemoteAction>(e, out var remoteAction))
            {
                if (remoteAction.Error != null)
                {
                    PluginLog.Warning($"Received Error for {remoteAction.Type}: {remoteAction.Error.ErrorMessage} ({remoteAction.Error.ErrorCode})");
                    return;
                }

                switch (remoteAction.Type)
                {
                    case "RemotePageSwitch":
                        // A page switch only logs the queue size; images for the new page arrive
                        // as separate RemoteImage messages.
                        lock (loupeLock)
                        {
                            PluginLog.Info($"PageSwitch (Queuesize is {updateQueue.Count})");
                        }
                        break;
                    case "RemoteImage":
                        {
                            if (JsonHelpers.TryDeserializeAnyObject<IXROREN.Interfaces.Remote.RemoteImage>(e, out var imageData))
                            {
                                PluginLog.Verbose("NewImage " + imageData.Tag + " Id " + imageData.Id);
                                // The data is stored and the id recorded before the tag is queued,
                                // so the action's fetch triggered by the update loop finds the new
                                // image.
                                _ButtonImages[imageData.Tag] = imageData;
                                _ButtonImageCache.TryRemove(imageData.Tag, out _);
                                if (_ButtonImageMap.TryGetValue(imageData.Tag, out var registration))
                                {
                                    Interlocked.Exchange(ref registration.CurrentImageId, imageData.Id);
                                    registration.LastUpdate = DateTime.Now;
                                }
                                updateQueue.Enqueue(imageData.Tag);
                            }
                        }
                        break;
                    case "RemoteQueryPages":
                        // Query results are only logged.
                        if (JsonHelpers.TryDeserializeAnyObject<IXROREN.Interfaces.Remote.RemoteQueryPages>(e, out var remoteQueryPages) && remoteQueryPages.QueryResults != null)
                        {
                            PluginLog.Verbose(remoteQueryPages.ToString());
                        }
                        break;
                    default:
                        PluginLog.Warning("Received unkown action " + remoteAction.Type);
                        break;
                }
            }
            else
            {
                PluginLog.Warning("Received unkown message: " + e);
            }
        }

        /// <summary>
        /// imageId is -2 when there is no tag or no data, -1 when the bytes cannot be made into a
        /// bitmap, and otherwise the image's Id; e.g. a valid image with Id 7 returns its bitmap
        /// and 7.
        /// </summary>
        public static BitmapImage GetButtonImage(string tag, out Int64 imageId)
        {
            imageId = -2;
            if (string.IsNullOrEmpty(tag))
            {
                PluginLog.Verbose("GetButtonImage without tag");
                return BitmapImage.FromImageBase(emptyImage);
            }
            if (_ButtonImages.TryGetValue(tag, out var imageData))
            {
                // Lock runs the lambda and returns its tuple of bitmap and id.
                var ret = bmLock.Lock(() =>
                {
                    if (BitmapImage.TryCreateFromArray(imageData.Image, out var image))
                    {
                        PluginLog.Verbose($"GetButtonImage success for {tag} Id {imageData.Id} {image?.IsValid()}");
                        return (image, imageData.Id);
                    }
                    PluginLog.Warning("GetButtonImage Create failed for " + tag);
                    return (BitmapImage.FromImageBase(emptyImage), -1L);
                });
                imageId = ret.Item2;
                return ret.Item1;
            }
            PluginLog.Verbose("GetButtonImage without data for " + tag);
            return BitmapImage.FromImageBase(emptyImage);
        }
        /// <summary>
        /// Serializes the concrete event to JSON; nothing is queued, so events sent while
        /// disconnected are lost.
        /// </summary>
        public static void SendRemoteEvent(IXROREN.Interfaces.Remote.RemoteAction remoteEvent)
        {
            if (IXRORENConnectSocket.IsConnected)
            {
                IXRORENConnectSocket.SendMessage(JsonHelpers.SerializeAnyObject(remoteEvent));
            }
        }
    }

    /// <summary>
    /// FIFO that holds each item at most once. Enqueuing A, B, A leaves A, B; after Dequeue returns
    /// A, A can be queued again. Count reads the set, which always matches the queue's size.
    /// </summary>
    public class UniqueQueue<T> : IEnumerable<T>
    {
        private HashSet<T> hashSet;
        private Queue<T> queue;
        private object lockObject = new object();

        public UniqueQueue()
        {
            hashSet = new HashSet<T>();
            queue = new Queue<T>();
        }

        public int Count
        {
            get
            {
                lock (lockObject)
                {
                    return hashSet.Count;
                }
            }
        }

        public void Clear()
        {
            lock (lockObject)
            {
                hashSet.Clear();
                queue.Clear();
            }
        }

        public bool Contains(T item)
        {
            lock (lockObject)
            {
                return hashSet.Contains(item);
            }
        }

        public void Enqueue(T item)
        {
            lock (lockObject)
            {
                if (hashSet.Add(item))
                {
                    queue.Enqueue(item);
                }
            }
        }

        /// <summary>
        /// Queue throws InvalidOperationException when empty; callers check Count first.
        /// </summary>
        public T Dequeue()
        {
            lock (lockObject)
            {
                T item = queue.Dequeue();
                hashSet.Remove(item);
                return item;
            }
        }

        public T Peek()
        {
            lock (lockObject)
            {
                return queue.Peek();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)queue).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)queue).GetEnumerator();
        }
    }
}
