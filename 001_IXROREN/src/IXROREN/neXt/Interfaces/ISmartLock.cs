using System;

namespace IXROREN.neXt.Interfaces
{
    /// <summary>
    /// Runs a function under a lock and returns its result.
    /// </summary>
    public interface ISmartLock
    {
        T Lock<T>(Func<T> function);
    }
}
