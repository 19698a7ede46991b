// Stand-in for the Loupedeck plugin API: the plugin base class that the Loupedeck service loads, with only the
// members the plug-in uses, and the log the service hands to a plugin. The host's side (here the example or a
// test) learns status changes through StatusChanged.
namespace Loupedeck
{
    using System;
    using System.Reflection;

    public enum PluginStatus
    {
        Unknown,
        Normal,
        Ok = Normal,
        Warning,
        Error
    }

    /// <summary>
    /// The plugin's log; the service writes it to a file, this stand-in to standard error.
    /// </summary>
    public class PluginLogFile
    {
        private readonly String name;

        public PluginLogFile(String name)
        {
            this.name = name;
        }

        public void Verbose(String text) => this.Write("VERBOSE", text);

        public void Info(String text) => this.Write("INFO", text);

        public void Warning(String text) => this.Write("WARNING", text);

        public void Error(String text) => this.Write("ERROR", text);

        private void Write(String level, String text) => Console.Error.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {this.name} {level} {text}");
    }

    public abstract class Plugin
    {
        protected Plugin()
        {
            this.Log = new PluginLogFile(this.GetType().Name);
        }

        public PluginLogFile Log { get; }

        public Assembly Assembly => this.GetType().Assembly;

        public String AssemblyFilePath => this.Assembly.Location;

        public virtual Boolean UsesApplicationApiOnly => false;

        public virtual Boolean HasNoApplication => false;

        public PluginStatus Status { get; private set; } = PluginStatus.Unknown;

        /// <summary>
        /// Host side: raised with the new status and its message.
        /// </summary>
        public event Action<PluginStatus, String> StatusChanged;

        public virtual void Load()
        {
        }

        public virtual void Unload()
        {
        }

        public void OnPluginStatusChanged(PluginStatus status, String message)
        {
            this.Status = status;
            this.StatusChanged?.Invoke(status, message);
        }
    }
}
