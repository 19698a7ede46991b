/*
 * Represents a key macro taken from a NetworkEvent: key codes, duration, pause and repeat count. A
 * macro with no keys counts as a pause.
 */
using IXROREN.neXt.Interfaces.Events;
using System;
using System.Collections.Generic;

namespace NetworkingDataContracts
{
    public class NetworkKeyMacro : IKeyMacro
    {
        public bool IsPause => Keys == null || Keys.Count == 0;

        public IList<int> Keys { get; set; } = new List<int>();

        public int Duration { get; set; }

        public int Pause { get; set; }

        public int Repeat { get; set; }

        /// <summary>
        /// Numeric settings default to 0 when missing. An EventTrigger of "17;65" gives keys 17 and
        /// 65, and a non-numeric part throws FormatException.
        /// </summary>
        public static implicit operator NetworkKeyMacro(NetworkEvent e)
        {
            var result = new NetworkKeyMacro();
            result.Duration = e.GetData("DURATION", 0);
            result.Pause = e.GetData("PAUSE", 0);
            result.Repeat = e.GetData("REPEAT", 0);
            if (!string.IsNullOrEmpty(e.EventTrigger))
            {
                Array.ForEach(e.EventTrigger.Split(';'), x => result.Keys.Add(Convert.ToInt32(x)));
            }
            return result;
        }
    }
}
