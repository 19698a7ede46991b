/*
 * Holds a boolean as 0 or 1 in a long read and written through Interlocked, so threads see whole
 * values without a lock. The default constructor leaves it false. Each set can notify a
 * property-changed handler, and the implicit conversion lets it be used directly in conditions.
 */
using IXROREN.neXt.Interfaces;
using System.Threading;

namespace Loupedeck.IXRORENPlugin.Actions
{
    public class ThreadSafeBool
    {
        long _ThreadVar;
        INotifyPropertyChangedHandler _notify = null;
        string _notifyProperty;

        public ThreadSafeBool()
        {
        }

        public ThreadSafeBool(bool initialState, INotifyPropertyChangedHandler notifyPropertyChangedHandler = null, string propName = null)
        {
            Interlocked.Exchange(ref _ThreadVar, initialState ? 1 : 0);
            if (notifyPropertyChangedHandler != null)
            {
                _notify = notifyPropertyChangedHandler;
                _notifyProperty = propName;
            }
        }

        public bool Value
        {
            get
            {
                return Interlocked.Read(ref _ThreadVar) == 1;
            }
            set
            {
                Interlocked.Exchange(ref _ThreadVar, value ? 1 : 0);
                // Fires on every set, even when the value does not change; with no handler given,
                // nothing is raised.
                _notify?.OnNotifyPropertyChanged(_notifyProperty);
            }
        }

        public static implicit operator bool(ThreadSafeBool b)
        {
            return b.Value;
        }
    }
}
