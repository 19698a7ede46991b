/*
 * Pairs a batch GUID with its list of XBatchEntry items. The GUID is sent as text, followed by the
 * count-prefixed entry list from Extensions.
 */
using NetworkCommsDotNet.DPSBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NetworkingDataContracts.GamePlugin
{
    public class XBatchMonitor : IExplicitlySerialize
    {
        public Guid BatchID { get; set; }
        public List<XBatchEntry> BatchEntries { get; set; } = new List<XBatchEntry>();
        
        public XBatchMonitor()
        {}

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, leaveOpen: true))
            {
                // Guid.Parse throws FormatException on malformed text. Entries are appended to the
                // current list and do not replace it.
                BatchID = Guid.Parse(br.ReadString());
                br.Read(BatchEntries);
            }
        }

        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, leaveOpen: true))
            {
                bw.Write(BatchID.ToString());
                bw.Write(BatchEntries);
            }
        }
    }
}
