/*
 * Declares an internal wrapper contract for packet handlers. DeSerialize turns a MemoryStream into
 * an object using the given options, Process hands that object on with the packet header and
 * connection, and EqualsDelegate matches a wrapper against a raw delegate. QueueItemPriority ranks
 * work from Lowest = 0 up to Highest = 4.
 */
namespace NetworkCommsDotNet.Tools
{
    using System;
    using Microsoft.CSharp;
    using System.Runtime.Versioning;

    internal interface IPacketTypeHandlerDelegateWrapper : IEquatable<IPacketTypeHandlerDelegateWrapper>
    {
        object DeSerialize(System.IO.MemoryStream incomingBytes, SendReceiveOptions options);

        void Process(PacketHeader packetHeader, NetworkCommsDotNet.Connections.Connection connection, object obj);

        bool EqualsDelegate(System.Delegate other);
    }
    public enum QueueItemPriority
    {
        Lowest = 0,
        BelowNormal = 1,
        Normal = 2,
        AboveNormal = 3,
        Highest = 4,
    }
}
