/*
 * Adapts the library's ILogger to PluginLog: each message is prefixed with the logger name and
 * passed to the PluginLog method of the same level.
 */
namespace Loupedeck.IXRORENPlugin
{
    using System;
    using IXROREN.neXt.Interfaces.Logging;

    /// <summary>
    /// Lets the IXROREN.neXt library log through the plugin log.
    /// </summary>
    internal class LoupeLogFactory : ILogFactory
    {
        public ILogger GetLogger(String name) => new LoupeLogger(name);

        private class LoupeLogger : ILogger
        {
            private readonly String name;

            public LoupeLogger(String name) => this.name = name;

            /// <summary>
            /// Goes through PluginLog.Debug and so is dropped unless PluginLog.LogLevel reaches
            /// Debug; Debug("ready") on a logger named "Ws" sends "Ws: ready".
            /// </summary>
            public void Debug(String message) => PluginLog.Debug(this.name + ": " + message);

            public void Debug(String format, params Object[] args) => this.Debug(String.Format(format, args));

            public void Warn(String message) => PluginLog.Warning(this.name + ": " + message);

            public void Warn(String format, params Object[] args) => this.Warn(String.Format(format, args));

            public void Error(String message) => PluginLog.Error(this.name + ": " + message);

            /// <summary>
            /// Error goes out whatever PluginLog.LogLevel is set to.
            /// </summary>
            public void Error(String format, params Object[] args) => this.Error(String.Format(format, args));
        }
    }
}
