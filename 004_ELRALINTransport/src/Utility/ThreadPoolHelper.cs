/*
 * Typed wrapper over ThreadPool.QueueUserWorkItem. The state travels as object and is cast back to
 * T before callBack runs; the pool's queueing result is returned.
 */
using System;
using System.Threading;

namespace ELRALIN.Transport.Utility
{
    public static class ThreadPoolHelper
    {
        public static bool QueueUserWorkItem<T>(T state, Action<T> callBack)
        {
            return ThreadPool.QueueUserWorkItem(s =>
            {
                callBack((T)s);
            }, state);
        }
    }
}
