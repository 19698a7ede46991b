/*
 * Represents a service reply: an error flag, error text and a double value.
 */
using NetworkCommsDotNet.DPSBase;
using System.IO;
using System.Text;

namespace NetworkingDataContracts
{
    public sealed class RemoteServiceResponse : IExplicitlySerialize
    {
        public bool HasError { get; set; }
        public double Value { get; set; }
        public string Error { get; set; } = string.Empty;

        public RemoteServiceResponse()
        { }

        /// <summary>
        /// The write order is HasError, Error, Value, which differs from the declaration order;
        /// Deserialize must read in the same order. Error must not be null when written.
        /// </summary>
        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, leaveOpen: true))
            {
                bw.Write(HasError);
                bw.Write(Error);
                bw.Write(Value);
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, leaveOpen: true))
            {
                HasError = br.ReadBoolean();
                Error = br.ReadString();
                Value = br.ReadDouble();
            }
        }
    }
}
