/*
 * Bundles the data references and command references into one setup message: the data-reference
 * list first, then the command list, each count-prefixed.
 */
using NetworkCommsDotNet.DPSBase;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NetworkingDataContracts.GamePlugin
{
    public class XSetupRecord : IExplicitlySerialize
    {
        public List<XDataRefModel> Datarefs { get; set; } = new List<XDataRefModel>();

        public List<XCommandRefModel> Commands { get; set; } = new List<XCommandRefModel>();

        public XSetupRecord()
        {}

        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, leaveOpen: true))
            {
                bw.Write(Datarefs);
                bw.Write(Commands);
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, leaveOpen: true))
            {
                // The order must match Serialize. Both lists are appended to, so reading into a
                // used record keeps its old entries.
                br.Read(Datarefs);
                br.Read(Commands);
            }
        }
    }
}
