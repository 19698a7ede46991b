/*
 * Logging contract with debug, warning and error levels, each taking text or a format with its
 * arguments.
 */
namespace IXROREN.neXt.Interfaces.Logging
{
    public interface ILogger
    {
        void Debug(string message);

        void Debug(string format, params object[] args);

        void Warn(string message);

        void Warn(string format, params object[] args);

        void Error(string message);

        void Error(string format, params object[] args);
    }
}
