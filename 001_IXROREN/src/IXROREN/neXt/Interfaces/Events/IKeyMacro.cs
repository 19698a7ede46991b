using System.Collections.Generic;

namespace IXROREN.neXt.Interfaces.Events
{
    /// <summary>
    /// Keys to press together for Duration, then Pause, Repeat times; no keys make a pause.
    /// </summary>
    public interface IKeyMacro
    {
        bool IsPause { get; }

        IList<int> Keys { get; set; }

        int Duration { get; set; }

        int Pause { get; set; }

        int Repeat { get; set; }
    }
}
