/*
 * Gives BinaryWriter and BinaryReader a shared format for lists of self-serializing items and for
 * several dictionary shapes: an Int32 count, then the entries. Each Write overload has a Read or
 * ReadDict counterpart that must read the same fields in the same order. Readers fill a list or
 * dictionary the caller supplies and do not create one, so earlier contents stay.
 */
using NetworkCommsDotNet.DPSBase;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace NetworkingDataContracts
{
    public static class Extensions
    {
        /// <summary>
        /// Writes the Int32 count, then lets each item write itself onto the underlying stream;
        /// Read&lt;T&gt; uses the count to know how many items follow.
        /// </summary>
        public static void Write<T>(this BinaryWriter bw, List<T> list)
            where T : IExplicitlySerialize
        {
            bw.Write(list.Count);
            // Pushes the count into the base stream before the items write to that stream
            // directly, so the count stays ahead of the item bytes.
            bw.Flush();
            foreach (var item in list)
            {
                item.Serialize(bw.BaseStream);
            }
        }

        /// <summary>
        /// Creates each item with its parameterless constructor and lets it read its own bytes from
        /// the base stream. Items are appended, and a count of zero or less adds nothing.
        /// </summary>
        public static void Read<T>(this BinaryReader br, List<T> list)
            where T : IExplicitlySerialize, new()
        {
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var item = new T();
                item.Deserialize(br.BaseStream);
                list.Add(item);
            }
        }

        /// <summary>
        /// Null values are written as empty strings, so they come back from ReadDict as "" and not
        /// as null.
        /// </summary>
        public static void Write(this BinaryWriter bw, Dictionary<string, string> dict)
        {
            bw.Write(dict.Count);
            foreach (var entry in dict)
            {
                bw.Write(entry.Key);
                bw.Write(entry.Value ?? string.Empty);
            }
        }

        public static void Write(this BinaryWriter bw, Dictionary<int, string> dict)
        {
            bw.Write(dict.Count);
            foreach (var entry in dict)
            {
                bw.Write(entry.Key);
                bw.Write(entry.Value ?? string.Empty);
            }
        }

        public static void Write(this BinaryWriter bw, Dictionary<string, bool> dict)
        {
            bw.Write(dict.Count);
            foreach (var entry in dict)
            {
                bw.Write(entry.Key);
                bw.Write(entry.Value);
            }
        }

        /// <summary>
        /// Uses Add, so a key that is already in the target dictionary throws ArgumentException.
        /// </summary>
        public static void ReadDict(this BinaryReader br, Dictionary<int, string> dict)
        {
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                dict.Add(br.ReadInt32(), br.ReadString());
            }
        }

        public static void ReadDict(this BinaryReader br, Dictionary<string, bool> dict)
        {
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                dict.Add(br.ReadString(), br.ReadBoolean());
            }
        }

        public static void ReadDict(this BinaryReader br, Dictionary<string, string> dict)
        {
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                dict.Add(br.ReadString(), br.ReadString());
            }
        }

        /// <summary>
        /// Each value gets a one-byte TypeCode tag: Empty for null, otherwise String or Double.
        /// Only these two payload kinds exist, so most types change on the way through.
        /// </summary>
        public static void Write(this BinaryWriter bw, Dictionary<string, object> dict)
        {
            bw.Write(dict.Count);
            foreach (var entry in dict)
            {
                bw.Write(entry.Key);
                if (entry.Value == null)
                {
                    bw.Write((byte)TypeCode.Empty);
                }
                else if (entry.Value is string || entry.Value is bool || entry.Value is char || entry.Value is DateTime || !(entry.Value is IConvertible))
                {
                    // Strings, bools, chars, DateTimes and values that are not IConvertible travel
                    // as invariant-culture text, so a bool true arrives as the string "True".
                    bw.Write((byte)TypeCode.String);
                    bw.Write(Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
                }
                else
                {
                    // Every other IConvertible value is widened to double. An int 5 is read back
                    // as 5.0, and a long such as 9007199254740993 arrives as 9007199254740992.
                    bw.Write((byte)TypeCode.Double);
                    bw.Write(Convert.ToDouble(entry.Value, CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Reads the tag written by the object-valued Write: Empty gives null, String gives a
        /// string, and any other tag is read as a double.
        /// </summary>
        public static void ReadDict(this BinaryReader br, Dictionary<string, object> dict)
        {
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string key = br.ReadString();
                var typeCode = (TypeCode)br.ReadByte();
                if (typeCode == TypeCode.Empty)
                {
                    dict.Add(key, null);
                }
                else if (typeCode == TypeCode.String)
                {
                    dict.Add(key, br.ReadString());
                }
                else
                {
                    dict.Add(key, br.ReadDouble());
                }
            }
        }
    }
}
