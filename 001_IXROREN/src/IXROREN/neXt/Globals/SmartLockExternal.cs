using IXROREN.neXt.Interfaces;
using System;

namespace IXROREN.neXt.Globals
{
    /// <summary>
    /// A named lock for code outside the main program (a plug-in host).
    /// </summary>
    public class SmartLockExternal : ISmartLock
    {
        private readonly object syncRoot = new object();

        public string Name { get; }

        public SmartLockExternal(string name)
        {
            Name = name;
        }

        public T Lock<T>(Func<T> function)
        {
            lock (syncRoot)
            {
                return function();
            }
        }
    }
}
