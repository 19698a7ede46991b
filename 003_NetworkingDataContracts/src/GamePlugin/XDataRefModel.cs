/*
 * Describes one data reference: name, description, unit, read-only flag, value type, child count
 * or string size, and a current value. Serialize and Deserialize must mirror each other exactly.
 * The value type decides how the shared size field is read and whether, and how, the current value
 * is written. Category and SubCategory are plain fields and are not part of the stream.
 */
using NetworkCommsDotNet.DPSBase;
using System;
using System.IO;
using System.Text;

namespace NetworkingDataContracts.GamePlugin
{
    public class XDataRefModel : IXDataModel, IExplicitlySerialize, IXDataRefModel
    {
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string DefaultUnit { get; set; } = string.Empty;
        public bool ReadOnly { get; set; }
        public string Category;
        public string SubCategory;
        public int NumberOfChilds { get; set; }
        public int DataSize { get; set; }
        public GamePluginTypeID ValueType { get; set; }
        public object CurrentValue { get; set; }
        public bool Disposable { get; set; }

        /// <summary>
        /// Treats two models as the same when name, child count and value type agree. Description,
        /// unit and current value are ignored, and a null argument throws.
        /// </summary>
        public bool Matches(XDataRefModel other)
        {
            return Name == other.Name &&
                NumberOfChilds == other.NumberOfChilds && ValueType == other.ValueType;
        }

        public override string ToString()
        {
            return $"XDataRefModel {Name} {ValueType} {DefaultUnit} Childs={NumberOfChilds}";
        }

        /// <summary>
        /// Both String and StringUTF8 count as string types, for the size field and for the value
        /// payload alike.
        /// </summary>
        public bool IsString
        {
            get
            {
                return ValueType == GamePluginTypeID.String || ValueType == GamePluginTypeID.StringUTF8;
            }
        }

        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, true))
            {
                bw.Write(Name);
                bw.Write(ReadOnly);
                // One Int32 slot carries the child count, or the data size for string types. It is
                // written before ValueType, so the reader must hold it until the type is known.
                if (!IsString)
                {
                    bw.Write(NumberOfChilds);
                }
                else
                {
                    bw.Write(DataSize);
                }
                bw.Write(this.Description);
                bw.Write((int)ValueType);
                bw.Write(this.DefaultUnit);
                // Types other than these five write no value bytes, and Deserialize reads none for
                // them, so CurrentValue keeps its previous value.
                switch (ValueType)
                {
                    // Bool and Long are sent as double: true becomes 1.0 and is read back as the
                    // double 1.0, not as a bool. A null value becomes 0.
                    case GamePluginTypeID.Double:
                    case GamePluginTypeID.Bool:
                    case GamePluginTypeID.Long:
                        bw.Write(Convert.ToDouble(CurrentValue));
                        break;
                    case GamePluginTypeID.String:
                    case GamePluginTypeID.StringUTF8:
                        bw.Write(Convert.ToString(CurrentValue));
                        break;
                }
                bw.Write(Disposable);
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, true))
            {
                Name = br.ReadString();
                ReadOnly = br.ReadBoolean();
                // the child count, or the data size of a string value
                int childsOrSize = br.ReadInt32();
                Description = br.ReadString();
                ValueType = (GamePluginTypeID)br.ReadInt32();
                DefaultUnit = br.ReadString();
                // Assigned only now that ValueType is known. The other property of the pair keeps
                // its previous value.
                if (IsString)
                {
                    DataSize = childsOrSize;
                }
                else
                {
                    NumberOfChilds = childsOrSize;
                }
                switch (ValueType)
                {
                    case GamePluginTypeID.Double:
                    case GamePluginTypeID.Bool:
                    case GamePluginTypeID.Long:
                        CurrentValue = br.ReadDouble();
                        break;
                    case GamePluginTypeID.String:
                    case GamePluginTypeID.StringUTF8:
                        CurrentValue = br.ReadString();
                        break;
                    default:
                        break;
                }
                Disposable = br.ReadBoolean();
            }
        }

        public string GetName()
        {
            return Name;
        }
    }
}
