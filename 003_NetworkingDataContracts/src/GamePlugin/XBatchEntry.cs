/*
 * Describes one batch item (an index, a text reference and a value type) and writes it as an
 * Int32, a length-prefixed UTF-8 string and an Int32, in that order.
 */
using NetworkCommsDotNet.DPSBase;
using System.IO;
using System.Text;

namespace NetworkingDataContracts.GamePlugin
{
    public class XBatchEntry : IExplicitlySerialize
    {
        public int Index { get; set; }
        public string DataRef { get; set; }
        public GamePluginTypeID ValueType { get; set; }

        public XBatchEntry()
        { }

        public XBatchEntry(int index, string dataRef, GamePluginTypeID valueType)
        {
            this.Index = index;
            this.DataRef = dataRef;
            this.ValueType = valueType;
        }

        /// <summary>
        /// leaveOpen keeps the shared stream usable for the next list items after this writer is
        /// disposed. DataRef must not be null, because BinaryWriter rejects a null string.
        /// </summary>
        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, leaveOpen: true))
            {
                bw.Write(Index);
                bw.Write(DataRef);
                bw.Write((int)ValueType);
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, leaveOpen: true))
            {
                Index = br.ReadInt32();
                DataRef = br.ReadString();
                ValueType = (GamePluginTypeID)br.ReadInt32();
            }
        }

    }
}
