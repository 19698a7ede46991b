/*
 * Connection outcome codes, which NetworkConnectResponse sends as unsigned 32-bit values.
 */
namespace NetworkingDataContracts
{
    public enum RemoteServiceResult
    {
        CONNECTION_OUTDATED = -2,
        CONNECTION_BUSY = -1,
        CONNECTION_DENIED = 0,
        CONNECTION_OK = 1
    }
}
