/*
 * Represents a connection request: a client name, two version numbers, a contract name and a
 * string map with case-insensitive keys. Values go in through AddData or WithData as
 * invariant-culture text and come back typed through GetData<T>, which turns any conversion
 * failure into a default. The versions are sent as text, and the map follows in the Extensions
 * string-dictionary format.
 */
using NetworkCommsDotNet.DPSBase;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace NetworkingDataContracts
{
    public class NetworkConnect : IExplicitlySerialize
    {
        public static readonly string ID = "NetworkConnect";
        public string ClientName { get; set; } = string.Empty;
        public Version RemoteApiVersion { get; set; } = new Version(0, 0, 0, 0);
        public string ContractName { get; set; } = string.Empty;
        public Version ContractVersion { get; set; } = new Version(0, 0, 0, 0);
        public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        public NetworkConnect()
        { }

        /// <summary>
        /// Returns null for a missing key instead of throwing.
        /// </summary>
        public string this[string key]
        {
            get
            {
                if (Data.TryGetValue(key, out var value))
                {
                    return value;
                }
                return null;
            }

            set => Data[key] = value;
        }

        /// <summary>
        /// Invariant culture keeps the text independent of local settings: 1.5 is stored as "1.5"
        /// even where a comma is the decimal separator.
        /// </summary>
        public void AddData(string key, object value)
        {
            Data[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Skips null or empty keys and null values without error, and returns this for chaining.
        /// </summary>
        public NetworkConnect WithData(string key, object value)
        {
            if (!string.IsNullOrEmpty(key) && value != null)
                AddData(key, value);
            return this;
        }

        /// <summary>
        /// Missing keys and null values give default(T). Guid and Version are built directly from
        /// the text, because Convert.ChangeType does not produce them; other types go through
        /// ChangeType. Any exception also yields default(T), so "abc" read as int gives 0, the same
        /// as a missing key.
        /// </summary>
        public T GetData<T>(string key)
        {
            T result;
            try
            {
                if (!Data.ContainsKey(key))
                {
                    result = default(T);
                }
                else if (Data[key] == null)
                {
                    result = default(T);
                }
                else
                {
                    if (typeof(T) == typeof(Guid))
                    {
                        result = (T)(object)new Guid(Data[key]);
                    }
                    else if (typeof(T) == typeof(Version))
                    {
                        result = (T)(object)new Version(Data[key]);
                    }
                    else
                    {
                        result = (T)Convert.ChangeType(Data[key], typeof(T), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch
            {
                result = default(T);
            }
            return result;
        }

        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, leaveOpen: true))
            {
                bw.Write(ClientName);
                bw.Write(RemoteApiVersion.ToString());
                bw.Write(ContractName);
                bw.Write(ContractVersion.ToString());
                bw.Write(Data);
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, leaveOpen: true))
            {
                ClientName = br.ReadString();
                // Version.Parse throws on malformed text. ReadDict fills the existing Data, so the
                // map keeps its case-insensitive comparer and any earlier entries.
                RemoteApiVersion = Version.Parse(br.ReadString());
                ContractName = br.ReadString();
                ContractVersion = Version.Parse(br.ReadString());
                br.ReadDict(Data);
            }
        }

        public override string ToString()
        {
            return $"{ID}: {ClientName} {RemoteApiVersion} {ContractName} {ContractVersion}";
        }
    }
}
