/*
 * Represents an event message: a key, name, trigger, type, priority, severity and a
 * case-insensitive map of loosely typed data. Callers build it with a constructor, Create or the
 * With... chain, set values through the indexer and read them typed through GetData<T>. The map
 * uses the Extensions object format, which keeps only strings and doubles, so GetData<T> converts
 * values back after a round trip.
 */
using NetworkCommsDotNet.DPSBase;
using IXROREN.neXt.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace NetworkingDataContracts
{
    public class NetworkEvent : IExplicitlySerialize
    {
        public bool Handled { get; set; }

        /// <summary>
        /// The field order here is the stream format and must match Deserialize: four strings,
        /// priority and severity as Int32, then the data map. A null string field throws.
        /// </summary>
        public void Serialize(Stream outputStream)
        {
            using (BinaryWriter bw = new BinaryWriter(outputStream, Encoding.UTF8, leaveOpen: true))
            {
                bw.Write(this.EventKey);
                bw.Write(EventName);
                bw.Write(EventTrigger);
                bw.Write(EventType);
                bw.Write((int)this.EventPriority);
                bw.Write((int)EventSeverity);
                bw.Write(EventData);
            }
        }

        public void Deserialize(Stream inputStream)
        {
            using (BinaryReader br = new BinaryReader(inputStream, Encoding.UTF8, leaveOpen: true))
            {
                EventKey = br.ReadString();
                EventName = br.ReadString();
                EventTrigger = br.ReadString();
                EventType = br.ReadString();
                EventPriority = (EventPriority)br.ReadInt32();
                EventSeverity = (EventSeverity)br.ReadInt32();
                // ReadDict adds into the existing case-insensitive map, so a key already present,
                // even in another letter case, throws ArgumentException.
                br.ReadDict(EventData);
            }
        }

        public static NetworkEvent Create(string eventKey)
        {
            return new NetworkEvent() { EventKey = eventKey };
        }
        
        public string EventKey { get; set; } = string.Empty;
        public string EventName { get; set; } = string.Empty;
        public string EventTrigger { get; set; } = string.Empty;
        public string EventType { get; set; } = string.Empty;
        public EventPriority EventPriority { get; set; } = EventPriority.Low;
        public EventSeverity EventSeverity { get; set; } = EventSeverity.Normal;

        public Dictionary<string,object> EventData { get; set; } = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);


        public NetworkEvent()
        {}

        /// <summary>
        /// Copies the entries into the case-insensitive map and does not keep the caller's
        /// dictionary, so keys that differ only in case collapse to the last one. Values are stored
        /// as given, without the list joining that the indexer applies.
        /// </summary>
        public NetworkEvent(string eventKey, string eventName, string eventTrigger, Dictionary<string,object> eventData = null)
        {
            EventKey = eventKey;
            EventName = eventName;
            EventTrigger = eventTrigger;
            if (eventData != null)
            {
                foreach(var elem in eventData)
                {
                    EventData[elem.Key] = elem.Value;
                }
            }
        }

        public object this[string key]
        {
            get
            {
                if (EventData.TryGetValue(key, out var val))
                {
                    return val;
                }
                return null;
            }
            // Any IEnumerable<string>, such as a string array or list, is stored as one ';'-joined
            // string, so {"A","B"} becomes "A;B". A plain string is not an IEnumerable<string> and
            // is stored unchanged.
            set
            {
                if (value is IEnumerable<string> strEntries)
                {
                    value = string.Join(";", strEntries);
                }
                EventData[key] = value;
            }
        }

        public void AddData(string key, object value)
        {
            this[key] = value;
        }

        /// <summary>
        /// Skips null or empty keys and null values, and returns this for chaining.
        /// </summary>
        public NetworkEvent WithData(string key, object value)
        {
            if (!string.IsNullOrEmpty(key) && value != null)
                AddData(key, value);
            return this;
        }

        public object GetDataValue(string key)
        {
            return this[key];
        }

        /// <summary>
        /// Splits the stored text on ';', which undoes the indexer's joining. A missing key gives
        /// an empty list, an empty string gives one empty entry, and an item that itself held ';'
        /// comes back as several items.
        /// </summary>
        public List<string> GetDataAsList(string key)
        {
            var arr = GetData<string>(key, null)?.Split(';');
            if (arr != null && arr.Length >0)
            {
                return new List<string>(arr);
            }
            else
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Null or missing values give defVal. Guid and Version are parsed from the value's
        /// invariant text; other types go through Convert.ChangeType. After a round trip an int 5
        /// is stored as 5.0, and GetData&lt;int&gt; turns it back into 5; a bool arrives as "True"
        /// and parses to true. Any failure returns defVal.
        /// </summary>
        public T GetData<T>(string key, T defVal = default(T))
        {
            try
            {
                object data = this[key];
                if (data == null)
                {
                    return defVal;
                }
                else
                {
                    if (typeof(T) == typeof(Guid))
                    {
                        return (T)(object)new Guid(Convert.ToString(data, CultureInfo.InvariantCulture));
                    }
                    else if (typeof(T) == typeof(Version))
                    {
                        return (T)(object)new Version(Convert.ToString(data, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        return (T)Convert.ChangeType(this[key], typeof(T), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch
            {
                return defVal;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append($"{this.GetType()} EventKey {EventKey} EventName {EventName} EventTrigger {EventTrigger} Data ");
            foreach(var elem in EventData)
            {
                sb.Append($"'{elem.Key}'='{elem.Value}' ");
            }
            return sb.ToString();
        }

        public NetworkEvent WithEventTrigger(string eventTrigger)
        {
            EventTrigger = eventTrigger;
            return this;
        }

        public NetworkEvent WithEventName(string eventName)
        {
            EventName = eventName;
            return this;
        }

        public NetworkEvent WithEventType(string eventType)
        {
            EventType = eventType;
            return this;
        }

    }
}
