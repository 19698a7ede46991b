/*
 * Replies to a connection request with a result code and a remote version string, written as a
 * UInt32 and then a length-prefixed string.
 */
using NetworkCommsDotNet.DPSBase;
using System.IO;
using System.Text;

namespace NetworkingDataContracts
{
    public class NetworkConnectResponse : IExplicitlySerialize
    {
        public RemoteServiceResult Result { get; set; }
        public string RemoteVersion { get; set; } = string.Empty;

        public NetworkConnectResponse()
        { }

        public NetworkConnectResponse(RemoteServiceResult result)
        {
            this.Result = result;
        }

        /// <summary>
        /// Ready-made replies, one per result code. Each is a single shared instance whose
        /// RemoteVersion is empty.
        /// </summary>
        public static NetworkConnectResponse CONNECTION_OK = new NetworkConnectResponse(RemoteServiceResult.CONNECTION_OK);
        public static NetworkConnectResponse CONNECTION_OUTDATED = new NetworkConnectResponse(RemoteServiceResult.CONNECTION_OUTDATED);
        public static NetworkConnectResponse CONNECTION_DENIED = new NetworkConnectResponse(RemoteServiceResult.CONNECTION_DENIED);
        public static NetworkConnectResponse CONNECTION_BUSY = new NetworkConnectResponse(RemoteServiceResult.CONNECTION_BUSY);

        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, leaveOpen: true))
            {
                // The signed enum is cast to uint. CONNECTION_OUTDATED (-2) is sent as 4294967294,
                // and the cast back to the enum on read restores -2.
                bw.Write((uint)Result);
                bw.Write(this.RemoteVersion);
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, leaveOpen: true))
            {
                Result = (RemoteServiceResult)br.ReadUInt32();
                RemoteVersion = br.ReadString();
            }
        }
    }
}
