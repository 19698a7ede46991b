/*
 * Carries a single name, written to and read from a stream as one length-prefixed UTF-8 string by
 * BinaryWriter and BinaryReader.
 */
using NetworkCommsDotNet.DPSBase;
using System.IO;
using System.Text;

namespace NetworkingDataContracts.GamePlugin
{
    public class XCommandRefModel : IXDataModel, IExplicitlySerialize
    {
        public string Name { get; set; } = string.Empty;

        public XCommandRefModel()
        {}

        public void Serialize(Stream outputStream)
        {
            // leaveOpen is true, so the caller's stream stays open and can carry more data after
            // this model.
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, true))
            {
                bw.Write(Name);
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, true))
            {
                // Reads exactly what Serialize wrote, so both sides must use the same encoding.
                Name = br.ReadString();
            }
        }

        public string GetName()
        {
            return Name;
        }
    }
}
