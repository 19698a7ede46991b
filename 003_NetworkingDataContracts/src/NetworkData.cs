/*
 * Represents a named byte payload, sent as the name, an Int32 length, then the raw bytes. IsValid
 * is not sent; Deserialize sets it according to whether any bytes arrived.
 */
using NetworkCommsDotNet.DPSBase;
using System;
using System.IO;
using System.Text;

namespace NetworkingDataContracts
{
    public class NetworkData : IExplicitlySerialize
    {
        public bool IsValid { get; set; }
        public string Name { get; set; } = string.Empty;
        public byte[] Data { get; set; }

        public NetworkData()
        { }

        public NetworkData(byte[] data)
        {
            this.Data = data;
        }

        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, leaveOpen: true))
            {
                bw.Write(Name);

                // Null and empty arrays are both sent as length 0, so a receiver cannot tell them
                // apart.
                if (this.Data != null)
                {
                    bw.Write(this.Data.Length);
                    if (this.Data.Length > 0)
                    {
                        bw.Write(this.Data);
                    }
                }
                else
                {
                    bw.Write(0);
                }
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, leaveOpen: true))
            {
                Name = br.ReadString();
                int dataLength = br.ReadInt32();

                // A length of zero or less reads no bytes and leaves Data as it was.
                if (dataLength > 0)
                {
                    Data = ReadData(br, dataLength);
                }
            }
            IsValid = (Data != null) && (Data.Length > 0);
        }

        /// <summary>
        /// Reads up to 81920 bytes in one call. Larger payloads are read in chunks of at most that
        /// size; 200000 bytes, for example, arrive as 81920, 81920 and 36160. If the stream ends
        /// early, ReadBytes returns nothing and the loop stops, so the result can be shorter than
        /// length.
        /// </summary>
        private static byte[] ReadData(BinaryReader br, int length)
        {
            const int chunkSize = 81920;
            if (length <= chunkSize)
            {
                return br.ReadBytes(length);
            }
            using (var ms = new MemoryStream())
            {
                while (ms.Length < length)
                {
                    var chunk = br.ReadBytes((int)Math.Min(chunkSize, length - ms.Length));
                    if (chunk.Length == 0)
                    {
                        break;
                    }
                    ms.Write(chunk, 0, chunk.Length);
                }
                return ms.ToArray();
            }
        }
    }
}
