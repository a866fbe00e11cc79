/*
 * Holds a mutex for a scope: the constructor blocks in WaitOne until it is acquired, and Dispose
 * releases it.
 */
using System;
using System.Threading;

namespace DraroVan.Automata.DorriTiaAutomaton
{
    class MutexLock : IDisposable
    {
        private Mutex mutex;

        public MutexLock(Mutex mutex)
        {
            this.mutex = mutex;
            this.mutex.WaitOne();
        }

        #region IDisposable Members

        public void Dispose()
        {
            mutex.ReleaseMutex();
        }

        #endregion
    }
}
