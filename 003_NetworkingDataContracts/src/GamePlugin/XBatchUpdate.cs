/*
 * Carries new values for a batch, keyed by integer. The batch GUID is sent as text, ahead of the
 * count-prefixed int-to-string map.
 */
using NetworkCommsDotNet.DPSBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NetworkingDataContracts.GamePlugin
{
    public class XBatchUpdate : IExplicitlySerialize
    {
        public Guid BatchID { get; set; }
        public Dictionary<int, string> Values { get; set; } = new Dictionary<int, string>();

        public XBatchUpdate()
        { }

        public XBatchUpdate(Guid batchID)
        {
            BatchID = batchID; 
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, leaveOpen: true))
            {
                BatchID = Guid.Parse(br.ReadString());
                br.ReadDict(Values);
            }
        }

        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, leaveOpen: true))
            {
                bw.Write(BatchID.ToString());
                // Null values are written as empty strings. Reading appends into Values and throws
                // ArgumentException if a key is already present.
                bw.Write(Values);
            }
        }
    }
}
