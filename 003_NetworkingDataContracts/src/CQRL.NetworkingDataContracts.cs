/*
 * Declares a contract that exposes an untyped payload through DataObject, and the result codes for
 * a remote service connection, with UNSET as the zero default.
 */
namespace NetworkingDataContracts
{
    public interface INetworkEventObj
    {
        object DataObject { get; }
    }
    public enum RemoteServiceResult
    {
        UNSET = 0,
        CONNECTION_OK = 1,
        CONNECTION_OUTDATED = 2,
        CONNECTION_DENIED = 3,
        CONNECTION_BUSY = 4,
    }
}
