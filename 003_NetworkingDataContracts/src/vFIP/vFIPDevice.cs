/*
 * Represents a virtual device: its type, serial, a case-insensitive string map and a list of setup
 * events, each event written in the NetworkEvent format.
 */
using NetworkCommsDotNet.DPSBase;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NetworkingDataContracts.vFIP
{
    public class vFIPDevice : IExplicitlySerialize
    {
        public VirtualDeviceType DeviceType { get; set; }
        public string ID { get; set; } = string.Empty;
        public string Serial { get; set; } = string.Empty;
        public Dictionary<string, string> DeviceData { get; set; } = new Dictionary<string, string>(System.StringComparer.InvariantCultureIgnoreCase);
        public List<NetworkEvent> DeviceSetupEvents { get; set; } = new List<NetworkEvent>();
        public vFIPDevice()
        {
        }

        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, true))
            {
                // Only Serial, DeviceType, DeviceData and DeviceSetupEvents are written, in this
                // order; ID keeps its local value. Null map values come back as empty strings, and
                // Deserialize appends to the existing map and list.
                bw.Write(Serial);
                bw.Write((int)DeviceType);
                bw.Write(DeviceData);
                bw.Write(DeviceSetupEvents);
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, true))
            {
                Serial = br.ReadString();
                DeviceType = (VirtualDeviceType)br.ReadInt32();
                br.ReadDict(DeviceData);
                br.Read(DeviceSetupEvents);
            }
        }
    }
}
