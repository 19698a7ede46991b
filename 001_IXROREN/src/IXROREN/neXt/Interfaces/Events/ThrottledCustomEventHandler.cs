using System;
using System.Threading.Tasks;

namespace IXROREN.neXt.Interfaces.Events
{
    /// <summary>
    /// Calls its handler with the latest incoming value at most once per interval: the first event starts the
    /// interval, later ones within it only replace the value.
    /// </summary>
    public class ThrottledCustomEventHandler<T>
    {
        private readonly Action<T> handler;
        private readonly TimeSpan interval;
        private readonly object syncRoot = new object();
        private T latest;
        private bool pending;

        public ThrottledCustomEventHandler(Action<T> handler, TimeSpan interval)
        {
            this.handler = handler;
            this.interval = interval;
        }

        public void HandleIncomingEvent(T value)
        {
            lock (syncRoot)
            {
                latest = value;
                if (pending)
                {
                    return;
                }
                pending = true;
            }
            Task.Delay(interval).ContinueWith(_ =>
            {
                T current;
                lock (syncRoot)
                {
                    current = latest;
                    pending = false;
                }
                handler(current);
            });
        }
    }
}
