/*
 * GetLogger keeps only the name and returns a forwarding logger, so it can be called before any
 * host has set a factory. Each call on that logger asks the current static factory for a logger of
 * the same name and passes the message on. Until SetFactory gets a non-null factory, the default
 * factory writes Debug as a Trace line with the name as its category, and Warn and Error as Trace
 * warnings and errors prefixed with the name.
 */
using System.Diagnostics;

namespace IXROREN.neXt.Interfaces.Logging
{
    public interface ILogFactory
    {
        ILogger GetLogger(string name);
    }

    /// <summary>
    /// Hands out loggers; a host sets its own factory, otherwise loggers write to System.Diagnostics.Trace.
    /// A logger taken before SetFactory asks the factory in force at each call.
    /// </summary>
    public static class LogFactory
    {
        /// <summary>
        /// Replaced as a whole by SetFactory and read on each log call, so a logger always reaches
        /// the factory set most recently.
        /// </summary>
        private static ILogFactory factory = new TraceLogFactory();

        public static void SetFactory(ILogFactory logFactory)
        {
            // Passing null puts the Trace factory back instead of leaving no factory, so the
            // forwarding calls always have a factory to ask.
            factory = logFactory ?? new TraceLogFactory();
        }

        public static ILogger GetLogger(string name)
        {
            // Each call returns a new wrapper; two loggers with the same name behave the same
            // because neither keeps any state beyond the name.
            return new FactoryLogger(name);
        }

        private class FactoryLogger : ILogger
        {
            private readonly string name;

            public FactoryLogger(string name)
            {
                this.name = name;
            }

            /// <summary>
            /// The factory is asked again for each message; with a factory that builds a new logger
            /// per call, every message gets a fresh logger.
            /// </summary>
            public void Debug(string message) => factory.GetLogger(name).Debug(message);
            public void Debug(string format, params object[] args) => factory.GetLogger(name).Debug(format, args);
            public void Warn(string message) => factory.GetLogger(name).Warn(message);
            public void Warn(string format, params object[] args) => factory.GetLogger(name).Warn(format, args);
            public void Error(string message) => factory.GetLogger(name).Error(message);
            public void Error(string format, params object[] args) => factory.GetLogger(name).Error(format, args);
        }

        private class TraceLogFactory : ILogFactory
        {
            public ILogger GetLogger(string name) => new TraceLogger(name);
        }

        private class TraceLogger : ILogger
        {
            private readonly string name;

            public TraceLogger(string name)
            {
                this.name = name;
            }

            public void Debug(string message) => Trace.WriteLine(message, name);
            public void Debug(string format, params object[] args) => Trace.WriteLine(string.Format(format, args), name);
            /// <summary>
            /// The message goes in as an argument to "{0}: {1}", so braces inside it are printed as
            /// they are; Warn("late") on a logger named "Net" writes "Net: late".
            /// </summary>
            public void Warn(string message) => Trace.TraceWarning("{0}: {1}", name, message);
            /// <summary>
            /// The format is filled in first and the result goes through the one-argument Warn,
            /// which adds the name prefix.
            /// </summary>
            public void Warn(string format, params object[] args) => Warn(string.Format(format, args));
            public void Error(string message) => Trace.TraceError("{0}: {1}", name, message);
            public void Error(string format, params object[] args) => Error(string.Format(format, args));
        }
    }
}
