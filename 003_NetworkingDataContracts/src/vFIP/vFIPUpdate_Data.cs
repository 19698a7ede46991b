/*
 * Represents one updated value with an index (default -1), held either as a double (Type 0) or as
 * a string (Type 1). Name is not part of the stream.
 */
using System;
using System.IO;

namespace NetworkingDataContracts.vFIP
{
    public class vFIPUpdate_Data
    {
        public string Name;
        public byte Type;
        public int Index = -1;
        public double DoubleValue;
        public string StringValue = string.Empty;

        /// <summary>
        /// Type selects which field Value returns. Setting a string switches to Type 1; anything
        /// else is converted to double under Type 0, so true becomes 1.0 and null becomes 0.
        /// </summary>
        public object Value
        {
            get
            {
                if (Type == 0)
                {
                    return DoubleValue;
                }
                else
                {
                    return StringValue;
                }
            }
            set
            {
                if (value is string)
                {
                    Type = 1;
                    StringValue = (string)value;
                }
                else
                {
                    Type = 0;
                    DoubleValue = Convert.ToDouble(value);
                }
            }
        }

        /// <summary>
        /// The read order is Index, the Type byte, then the payload. A Type other than 0 or 1 has
        /// no payload and leaves both value fields at their defaults.
        /// </summary>
        public static vFIPUpdate_Data Deserialize(BinaryReader br)
        {
            vFIPUpdate_Data result = new vFIPUpdate_Data();
            result.Index = br.ReadInt32();
            result.Type = br.ReadByte();
            switch(result.Type)
            {
                case 0:
                    result.DoubleValue = br.ReadDouble();
                    break;
                case 1:
                    result.StringValue = br.ReadString();
                    break;
            }
            return result;
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(Index);
            bw.Write(Type);
            switch (Type)
            {
                case 0:
                    bw.Write(DoubleValue);
                    break;
                case 1:
                    bw.Write(StringValue);
                    break;
            }
        }

        public override string ToString()
        {
            return $"DataUpdate Idx {Index} Type {Type} Val {Value}";
        }
    }
}
