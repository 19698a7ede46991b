/*
 * Five log levels, ordered with Error first and Debug last.
 */
namespace Loupedeck.IXRORENPlugin
{
    public enum LogLevels
    {
        Error, Warning, Info, Verbose, Debug
    }

}
