/*
 * Holds a list of vFIPDevice and serializes itself as an Int32 count followed by each device in
 * turn.
 */
using NetworkCommsDotNet.DPSBase;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NetworkingDataContracts.vFIP
{
    public class vFIPDeviceList : List<vFIPDevice>, IExplicitlySerialize
    {
        public vFIPDeviceList()
        {
        }

        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, true))
            {
                bw.Write(Count);
                // Pushes the count into the stream before each device writes through its own
                // writer on the same stream.
                bw.Flush();
                foreach(var device in this)
                {
                    device.Serialize(outputStream);
                }
            }
        }

        /// <summary>
        /// Devices that are read are added after any already in the list. A short stream throws
        /// EndOfStreamException part-way through.
        /// </summary>
        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, true))
            {
                var recordCount = br.ReadInt32();
                for(int i=0;i<recordCount;i++)
                {
                    var device = new vFIPDevice();
                    device.Deserialize(inputStream);
                    Add(device);
                }
            }
        }
    }
}
