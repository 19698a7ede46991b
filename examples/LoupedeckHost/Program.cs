/*
 * Subscribes to status changes before Load so the first Ok is not missed, then makes one instance
 * of every concrete PluginAction type in the plugin assembly. After up to 15 seconds of waiting
 * for the connection it goes on anyway and reads commands from standard input until end of input,
 * then unloads the plugin. Buttons are matched by a parameter of a dynamic command, encoder and
 * touch events by display name.
 */
namespace LoupedeckHost
{
    using System;
    using System.Linq;
    using System.Threading;
    using Loupedeck;
    using Loupedeck.IXRORENPlugin;

    /// <summary>
    /// Does the Loupedeck service's part: loads the plug-in (IXRORENPlugin.dll beside this program), creates its
    /// actions, waits for the connection and delivers device events read from standard input, one a line:
    ///   button PARAMETER press|release|repeat     (LPDB_1..LPDB_7, LPDE_1_1..LPDE_2_3)
    ///   encoder TAG CLICKS                         (LPDE_1_1..LPDE_2_3)
    ///   touch TAG EVENTTYPE [DELTAX DELTAY]        (EGSD_1_1..EGSD_3_4; Tap, SwipeHorizontal, ...)
    ///   wait MILLISECONDS
    /// It prints the status changes and each image an action hands out after its image changed.
    /// </summary>
    internal static class Program
    {
        private static Int32 Main(String[] args)
        {
            var plugin = new IXRORENPlugin();
            // Set from the status handler, which may run on another thread, and waited on by the
            // main thread.
            var connected = new ManualResetEventSlim();
            plugin.StatusChanged += (status, message) =>
            {
                Console.WriteLine($"status {status}: {message}");
                if (status == PluginStatus.Ok)
                {
                    connected.Set();
                }
            };
            plugin.Load();

            // Every concrete action type needs a public parameterless constructor, or
            // CreateInstance throws here.
            var actions = plugin.Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(PluginAction).IsAssignableFrom(t))
                .Select(t => (PluginAction)Activator.CreateInstance(t))
                .ToList();
            foreach (var action in actions)
            {
                // the service draws every action once when it shows it
                action.GetActionImage(null, PluginImageSize.Width90);
                action.ImageChanged += (sender, e) =>
                {
                    var image = action.GetActionImage(null, PluginImageSize.Width90);
                    Console.WriteLine($"image {action.DisplayName}: {image.ToArray().Length} bytes, valid {image.IsValid()}");
                };
            }

            // After the 15 seconds the program carries on without a connection, so input is still
            // delivered.
            if (!connected.Wait(TimeSpan.FromSeconds(15)))
            {
                Console.WriteLine("no connection");
            }

            String line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Every command needs at least a keyword and a tag or number; shorter lines are
                // skipped without a message.
                if (words.Length < 2)
                {
                    continue;
                }
                // Both lookups run for every line, and either can be null; the case guards decide
                // which one is used.
                var command = actions.OfType<PluginDynamicCommand>().FirstOrDefault(a => a.Parameters.Contains(words[1]));
                var named = actions.FirstOrDefault(a => a.DisplayName == words[1]);
                switch (words[0])
                {
                    case "button" when command != null && words.Length > 2:
                        // Any word other than "press" or "release" is sent as a long-press repeat.
                        var type = words[2] == "press" ? DeviceButtonEventType.Press : words[2] == "release" ? DeviceButtonEventType.Release : DeviceButtonEventType.LongPressRepeated;
                        command.DeliverButtonEvent(words[1], new DeviceButtonEvent2 { EventType = type });
                        break;
                    // A name found but not an adjustment, or a missing CLICKS value, falls through
                    // to the unknown-input message.
                    case "encoder" when named is PluginDynamicAdjustment encoder && words.Length > 2:
                        // CLICKS is parsed with Int32.Parse, so a value that is not a number
                        // throws and ends the program.
                        encoder.DeliverEncoderEvent(null, new DeviceEncoderEvent { Clicks = Int32.Parse(words[2]) });
                        break;
                    case "touch" when named != null && words.Length > 2:
                        named.DeliverTouchEvent(null, new DeviceTouchEvent
                        {
                            EventType = (DeviceTouchEventType)Enum.Parse(typeof(DeviceTouchEventType), words[2], true),
                            DeltaX = words.Length > 3 ? Int32.Parse(words[3]) : 0,
                            DeltaY = words.Length > 4 ? Int32.Parse(words[4]) : 0,
                            TimeStamp = Environment.TickCount,
                        });
                        break;
                    case "wait":
                        // Blocks the input loop, so events from the plugin meanwhile still print
                        // while no more input is delivered.
                        Thread.Sleep(Int32.Parse(words[1]));
                        break;
                    default:
                        Console.WriteLine("unknown input: " + line);
                        break;
                }
            }

            // Reached only when standard input ends, such as at the end of a redirected file.
            plugin.Unload();
            return 0;
        }
    }
}
