/*
 * Static log front for the plugin: Init stores the host's log file and Deinit clears it, and every
 * write goes through a null-conditional call, so writes before Init or after Deinit are dropped
 * without error. Each method except Error writes only when LogLevel is at or above its level in
 * the LogLevels order.
 */
namespace Loupedeck.IXRORENPlugin
{
    using System;

    /// <summary>
    /// The plugin's log for static code: writes through the host's plugin log, dropping messages above LogLevel.
    /// </summary>
    internal static class PluginLog
    {
        private static PluginLogFile pluginLogFile;

        public static LogLevels LogLevel { get; set; } = LogLevels.Info;

        public static void Init(PluginLogFile pluginLogFile) => PluginLog.pluginLogFile = pluginLogFile;

        public static void Deinit() => PluginLog.pluginLogFile = null;

        public static void Verbose(String text)
        {
            if (LogLevel >= LogLevels.Verbose)
            {
                // Writes nothing until Init has given a log file.
                PluginLog.pluginLogFile?.Verbose(text);
            }
        }

        public static void Debug(String text)
        {
            if (LogLevel >= LogLevels.Debug)
            {
                // Debug text reaches the host log through its Verbose call.
                PluginLog.pluginLogFile?.Verbose(text);
            }
        }

        public static void Info(String text)
        {
            if (LogLevel >= LogLevels.Info)
            {
                PluginLog.pluginLogFile?.Info(text);
            }
        }

        public static void Warning(String text)
        {
            if (LogLevel >= LogLevels.Warning)
            {
                PluginLog.pluginLogFile?.Warning(text);
            }
        }

        /// <summary>
        /// Errors skip the level check and are written whenever a log file is set.
        /// </summary>
        public static void Error(String text) => PluginLog.pluginLogFile?.Error(text);
    }
}
