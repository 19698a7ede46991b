/*
 * Pairs a NetworkEvent with a typed payload object, which INetworkEventObj.DataObject exposes
 * untyped.
 */
using NetworkCommsDotNet.DPSBase;

namespace NetworkingDataContracts
{
    public class NetworkEventObj<T> : NetworkEvent, INetworkEventObj
        where T : class, IExplicitlySerialize
    {
        public T EventObject { get; set; }

        object INetworkEventObj.DataObject => this.EventObject;
    }
}
