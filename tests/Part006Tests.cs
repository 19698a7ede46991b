/*
 * Runs the plug-in against a separate server process and checks what each side sees. IxrorenServer
 * starts that process on port 28001, gives it the Png bytes through a file along with the tags to
 * serve, and collects its standard output lines so a test can wait for an exact line; Send writes
 * to its standard input. Load resets the plug-in's static socket field by reflection, then writes
 * or deletes the config file before calling Load. Unload runs on a worker task with a 15 second
 * limit. Show and WaitForImage record the image each action produces whenever it raises
 * ImageChanged.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Loupedeck;
using Loupedeck.IXRORENPlugin;
using Loupedeck.IXRORENPlugin.Actions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The server stand-in on the plug-in's default port; its output lines are collected.
    /// </summary>
    internal sealed class IxrorenServer : IDisposable
    {
        /// <summary>
        /// The bytes the server is given as its image; received images are compared with them byte
        /// for byte.
        /// </summary>
        public static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEklEQVR4nGP4z8CAFWEXHbQSACj/P8Fu7N9hAAAAAElFTkSuQmCC");
        private readonly Process process;
        private readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();

        public IxrorenServer(params string[] tags)
        {
            string dir = Path.GetDirectoryName(typeof(IxrorenServer).Assembly.Location);
            // The parent of the test output folder names the build configuration, and the server
            // build is looked up under that same configuration.
            string configuration = new DirectoryInfo(dir).Parent.Name;
            string server = Path.GetFullPath(Path.Combine(dir, "../../../../stubs/IxrorenServer/bin", configuration, "net10.0/IxrorenServer.dll"));
            string png = Path.Combine(dir, "server.png");
            File.WriteAllBytes(png, Png);
            // Arguments are the port, the image file, a comma-separated list and any tags passed
            // in, joined by spaces.
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" 28001 \"{png}\" Main,Radio {string.Join(" ", tags)}")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // Output lines arrive on another thread, so the concurrent queue lets WaitFor read
            // while lines are appended; a null Data marks the end of the stream and is dropped.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Enqueue(e.Data); };
            process.BeginOutputReadLine();
            // The constructor returns only after the server reports it is listening, so the
            // plug-in is never loaded before the port is open.
            WaitFor("listening on 127.0.0.1:28001");
        }

        /// <summary>
        /// Polls for up to 15 seconds for an exact line; on timeout the failure message lists every
        /// line seen so far.
        /// </summary>
        public void WaitFor(string line) =>
            Assert.True(SpinWait.SpinUntil(() => lines.Contains(line), 15000), "server never printed: " + line + "\n" + string.Join("\n", lines));

        /// <summary>
        /// Empties the collected lines so that a later WaitFor cannot be satisfied by a line from
        /// an earlier phase, such as a previous "client gone".
        /// </summary>
        public void Clear()
        {
            while (lines.TryDequeue(out _)) { }
        }

        public void Send(string message) => process.StandardInput.WriteLine(message);

        public void Dispose()
        {
            // A test may dispose the server early to drop the connection, and the using block
            // disposes it again; HasExited guards that second call.
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }

    public class LoupedeckPluginTests
    {
        /// <summary>
        /// The config file lives next to the plug-in's assembly, where Load writes or deletes it.
        /// </summary>
        private static readonly string ConfigFile = Path.Combine(Path.GetDirectoryName(typeof(IXRORENPlugin).Assembly.Location), "pluginconfig.json");

        private static IXRORENPlugin Load(string config)
        {
            // Unload leaves the plug-in's static socket null: a new load, as after a service restart, gets a new one
            typeof(IXRORENPlugin).GetField("IXRORENConnectSocket", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new WsClient());
            // A null config deletes the file, so the plug-in starts without one.
            if (config == null)
            {
                File.Delete(ConfigFile);
            }
            else
            {
                File.WriteAllText(ConfigFile, config);
            }
            var plugin = new IXRORENPlugin();
            plugin.Load();
            return plugin;
        }

        /// <summary>
        /// Unload runs on a pool task, so a hang is reported after 15 seconds instead of blocking
        /// the test run.
        /// </summary>
        private static void Unload(IXRORENPlugin plugin) => Assert.True(Task.Run(plugin.Unload).Wait(15000), "Unload hangs");

        [Fact]
        public void FirstLoadWritesTheDefaultsAndALaterLoadReadsTheChangedFile()
        {
            using (var server = new IxrorenServer())
            {
                var plugin = Load(null);
                Assert.Contains("\"IxrorenRemoteName\":\"127.0.0.1\",\"IxrorenRemotePort\":28001", File.ReadAllText(ConfigFile));
                // The connect path ends in the instance number, 0 when none is configured.
                server.WaitFor("client connected /serialapi/73446714-7667-4062-88CA-D68920921DB9/LOUPEDECK/0");
                // unloaded once the plug-in has finished connecting
                server.WaitFor("RemoteQueryPages 1");
                Unload(plugin);
                server.WaitFor("client gone");
                // Cleared so that the next phase's connect and "client gone" lines are not matched
                // by this phase's output.
                server.Clear();

                // Only instance and port are given; instance 7 must appear at the end of the
                // connect path.
                plugin = Load("{\"IxrorenRemoteInstance\":7,\"IxrorenRemotePort\":28001}");
                server.WaitFor("client connected /serialapi/73446714-7667-4062-88CA-D68920921DB9/LOUPEDECK/7");
                // unloaded once the plug-in has finished connecting
                server.WaitFor("RemoteQueryPages 1");
                Unload(plugin);
                server.WaitFor("client gone");
                server.Clear();

                // The JSON is cut off. The plug-in still reaches status Ok and connects with
                // instance 0, so the 5 is not used and the defaults apply.
                plugin = Load("{\"IxrorenRemoteInstance\":5,");
                Assert.True(SpinWait.SpinUntil(() => plugin.Status == PluginStatus.Ok, 15000));
                server.WaitFor("client connected /serialapi/73446714-7667-4062-88CA-D68920921DB9/LOUPEDECK/0");
                Unload(plugin);
            }
        }

        /// <summary>
        /// GetActionImage is called once per action before the handler is attached, so only images
        /// produced afterwards are recorded. Each ImageChanged stores a copy under the action's
        /// DisplayName, and the dictionary is concurrent because events may arrive on other
        /// threads.
        /// </summary>
        private static ConcurrentDictionary<string, byte[]> Show(params PluginAction[] actions)
        {
            var shown = new ConcurrentDictionary<string, byte[]>();
            foreach (var action in actions)
            {
                action.GetActionImage(null, PluginImageSize.Width90);
                action.ImageChanged += (s, e) => shown[action.DisplayName] = action.GetActionImage(null, PluginImageSize.Width90).ToArray();
            }
            return shown;
        }

        /// <summary>
        /// Waits up to 15 seconds until the image recorded for the tag passes the given check; an
        /// older image under the same tag does not count.
        /// </summary>
        private static void WaitForImage(ConcurrentDictionary<string, byte[]> shown, string tag, Func<byte[], bool> matches) =>
            Assert.True(SpinWait.SpinUntil(() => shown.TryGetValue(tag, out var image) && matches(image), 15000), "no image for " + tag);

        [Fact]
        public void PluginSendsDeviceEventsAndShowsTheImagesItReceives()
        {
            using (var server = new IxrorenServer("LPDE_1_1", "EGSD_1_1"))
            {
                // Instance 3 comes from the config; the server serves the two tags given above.
                var plugin = Load("{\"IxrorenRemoteInstance\":3}");
                var buttons = new Buttons();
                var encoderButtons = new EncodersButtons();
                var encoder = new Encoder_1_1();
                var leftEncoder = new Encoder_2_3();
                var touch = new TouchButton_1_1();
                var shown = Show(buttons, encoderButtons, encoder, leftEncoder, touch);
                server.WaitFor("RemoteQueryPages 1");
                // Status Ok is awaited after the page query, before any image or event is checked.
                Assert.True(SpinWait.SpinUntil(() => plugin.Status == PluginStatus.Ok, 15000));

                // the images sent after the page query reach the actions that registered the tags
                WaitForImage(shown, "LPDE_1_1", image => image.SequenceEqual(IxrorenServer.Png));
                WaitForImage(shown, "EGSD_1_1", image => image.SequenceEqual(IxrorenServer.Png));
                // Asks the touch action for a 60-wide image; the same call later must return the
                // newer image.
                touch.GetActionImage(null, PluginImageSize.Width60);

                // Press, repeated long press and release of one button become a state event 1, one
                // PRESSREPEAT event and a state event 0, in that order.
                buttons.DeliverButtonEvent("LPDB_2", new DeviceButtonEvent2 { EventType = DeviceButtonEventType.Press });
                buttons.DeliverButtonEvent("LPDB_2", new DeviceButtonEvent2 { EventType = DeviceButtonEventType.LongPressRepeated });
                buttons.DeliverButtonEvent("LPDB_2", new DeviceButtonEvent2 { EventType = DeviceButtonEventType.Release });
                // A press on an encoder button is also sent as a state event, with value 1.
                encoderButtons.DeliverButtonEvent("LPDE_2_1", new DeviceButtonEvent2 { EventType = DeviceButtonEventType.Press });
                server.WaitFor("RemoteStateEvent LPDB_2 1");
                server.WaitFor("RemoteEvent LPDB_2 PRESSREPEAT 0");
                server.WaitFor("RemoteStateEvent LPDB_2 0");
                server.WaitFor("RemoteStateEvent LPDE_2_1 1");

                // The sign of Clicks picks the direction, so 3 is clockwise and -2
                // counterclockwise, and the count is passed on as given, sign included.
                encoder.DeliverEncoderEvent(null, new DeviceEncoderEvent { Clicks = 3 });
                leftEncoder.DeliverEncoderEvent(null, new DeviceEncoderEvent { Clicks = -2 });
                server.WaitFor("RemoteEvent LPDE_1_1 TUNER_CLOCKWISE 3");
                server.WaitFor("RemoteEvent LPDE_2_3 TUNER_COUNTERCLOCKWISE -2");

                // TouchDown is sent as PRESS, Tap as PRESSSHORT and LongPress as PRESSLONG. Swipes
                // go both to the touched tag and to LPDB_G, with positive DeltaX as SWIPE_RIGHT
                // and negative DeltaY as SWIPE_UP, and DoubleTap is awaited on LPDB_G.
                touch.DeliverTouchEvent(null, new DeviceTouchEvent { EventType = DeviceTouchEventType.TouchDown });
                touch.DeliverTouchEvent(null, new DeviceTouchEvent { EventType = DeviceTouchEventType.Tap });
                touch.DeliverTouchEvent(null, new DeviceTouchEvent { EventType = DeviceTouchEventType.LongPress });
                touch.DeliverTouchEvent(null, new DeviceTouchEvent { EventType = DeviceTouchEventType.SwipeHorizontal, DeltaX = 30 });
                touch.DeliverTouchEvent(null, new DeviceTouchEvent { EventType = DeviceTouchEventType.SwipeVertical, DeltaY = -30 });
                touch.DeliverTouchEvent(null, new DeviceTouchEvent { EventType = DeviceTouchEventType.DoubleTap });
                server.WaitFor("RemoteEvent EGSD_1_1 PRESS 0");
                server.WaitFor("RemoteEvent EGSD_1_1 PRESSSHORT 0");
                server.WaitFor("RemoteEvent EGSD_1_1 PRESSLONG 0");
                server.WaitFor("RemoteEvent EGSD_1_1 SWIPE_RIGHT 0");
                server.WaitFor("RemoteEvent LPDB_G SWIPE_RIGHT 0");
                server.WaitFor("RemoteEvent EGSD_1_1 SWIPE_UP 0");
                server.WaitFor("RemoteEvent LPDB_G SWIPE_UP 0");
                server.WaitFor("RemoteEvent LPDB_G DOUBLETAP 0");

                // a new image with its Id; then an error reply and an unknown action change nothing
                var newPng = IxrorenServer.Png.Concat(new byte[] { 1, 2, 3 }).ToArray();
                // The server is handed a JSON line with the message type, tag, id and base64
                // image; the new bytes differ from Png, so the wait below can tell the two apart.
                server.Send("{\"Type\":\"RemoteImage\",\"Tag\":\"LPDE_1_1\",\"Id\":4242,\"Image\":\"" + Convert.ToBase64String(newPng) + "\"}");
                WaitForImage(shown, "LPDE_1_1", image => image.SequenceEqual(newPng));
                // GetButtonImage also reports the id of the image held for a tag, here the 4242
                // just sent.
                IXRORENPlugin.GetButtonImage("LPDE_1_1", out long id);
                Assert.Equal(4242, id);
                server.Send("{\"Type\":\"RemoteImage\",\"Tag\":\"LPDE_1_1\",\"Id\":5,\"Image\":\"" + Convert.ToBase64String(IxrorenServer.Png) + "\",\"Error\":{\"ErrorCode\":3,\"ErrorMessage\":\"no\"}}");
                server.Send("{\"Type\":\"RemoteUnknown\",\"Tag\":\"LPDE_1_1\",\"Id\":6}");
                // A normal image for another tag follows the error reply and the unknown type;
                // once it is shown, the two earlier lines have been handled as well.
                server.Send("{\"Type\":\"RemoteImage\",\"Tag\":\"EGSD_1_1\",\"Id\":7,\"Image\":\"" + Convert.ToBase64String(newPng) + "\"}");
                WaitForImage(shown, "EGSD_1_1", image => image.SequenceEqual(newPng));
                Assert.Equal(newPng, touch.GetActionImage(null, PluginImageSize.Width60).ToArray());
                // Neither the reply with an Error nor the unknown type replaced the LPDE_1_1 image
                // or its id 4242.
                Assert.Equal(newPng, IXRORENPlugin.GetButtonImage("LPDE_1_1", out id).ToArray());
                Assert.Equal(4242, id);

                // the connection drops: the actions fall back to the empty image
                server.Dispose();
                // After the drop the shown image differs from the last one received,
                // GetButtonImage still returns a valid image with id -2, and the plug-in status
                // turns Error.
                WaitForImage(shown, "LPDE_1_1", image => !image.SequenceEqual(newPng));
                Assert.True(IXRORENPlugin.GetButtonImage("LPDE_1_1", out id).IsValid());
                Assert.Equal(-2, id);
                Assert.True(SpinWait.SpinUntil(() => plugin.Status == PluginStatus.Error, 15000));
                Unload(plugin);
            }
        }

        [Fact]
        public void UnloadEndsWhileAnImageWaitsForAnActionThatIsNotShown()
        {
            using (var server = new IxrorenServer("LPDE_1_2"))
            {
                // An empty config gives all defaults, so the plug-in connects to the server on
                // port 28001.
                var plugin = Load("{}");
                // The encoder is never passed to Show; IsDirty turns true once an image for its
                // tag arrives, and Unload must still end within 15 seconds while that image waits.
                var hidden = new Encoder_1_2();
                Assert.True(SpinWait.SpinUntil(() => hidden.IsDirty, 15000));
                Unload(plugin);
            }
        }
    }
}
