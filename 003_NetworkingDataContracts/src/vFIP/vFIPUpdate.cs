/*
 * Carries a frame of value updates for one device serial: the serial, an Int64 frame number, then
 * a count and each vFIPUpdate_Data entry, all written on the same writer.
 */
using NetworkCommsDotNet.DPSBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NetworkingDataContracts.vFIP
{
    public class vFIPUpdate : IExplicitlySerialize
    {
        public string Serial { get; set; } = string.Empty;
        public long Frame { get; set; }
        public vFIPUpdate_Data[] Data { get; set; } = new vFIPUpdate_Data[0];

        public vFIPUpdate()
        {
        }

        /// <summary>
        /// Copies the array itself, but Array.Copy copies element references, so the entries stay
        /// shared with the caller. A null array throws.
        /// </summary>
        public vFIPUpdate(string serial, long frame, vFIPUpdate_Data[] data)
        {
            this.Serial = serial;
            this.Frame = frame;
            this.Data = new vFIPUpdate_Data[data.Length];
            Array.Copy(data, this.Data, data.Length);
        }

        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, true))
            {
                bw.Write(Serial);
                bw.Write(Frame);
                bw.Write(Data.Length);
                for (int i = 0; i < Data.Length; i++)
                {
                    // Entries write through this writer and not through a new one, so
                    // vFIPUpdate_Data.Deserialize reads them back with the matching reader.
                    Data[i].Serialize(bw);
                }
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, true))
            {
                Serial = br.ReadString();
                Frame = br.ReadInt64();
                var dataLen = br.ReadInt32();
                // A count of zero or less keeps the current Data, which is the empty array on a
                // new instance.
                if (dataLen > 0)
                {
                    var entries = new List<vFIPUpdate_Data>();
                    for (int i = 0; i < dataLen; i++)
                    {
                        entries.Add(vFIPUpdate_Data.Deserialize(br));
                    }
                    Data = entries.ToArray();
                }
            }
        }
    }
}
