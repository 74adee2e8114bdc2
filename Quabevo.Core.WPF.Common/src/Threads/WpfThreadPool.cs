/*
 * Queues callbacks on the .NET thread pool and wraps each one in
 * CatchForAction.ExceptionToUIThread with the label "WpfThreadPool Error".
 */
namespace Quabevo.Core.WPF.Common.Threads
{
    using System.Threading;
    using Quabevo.Core.WPF.Common.Wrappers;

    /// <summary>
    /// 后台线程的线程池。
    /// </summary>
    public static class WpfThreadPool
    {
        public static void QueueUserWorkItem(WaitCallback callback)
        {
            // The pool passes null as the state for this overload, so the callback receives null.
            ThreadPool.QueueUserWorkItem((x) =>
            {
                CatchForAction.ExceptionToUIThread("WpfThreadPool Error",
                        new System.Action(() => callback(x)));
            });
        }

        public static void QueueUserWorkItem(WaitCallback callback, object state)
        {
            // The state is captured by the lambda and passed straight to the callback rather than
            // through the pool's own state argument.
            ThreadPool.QueueUserWorkItem((x) =>
            {
                CatchForAction.ExceptionToUIThread("WpfThreadPool Error",
                        new System.Action(() => callback(state)));
            });
        }

        public static void UnsafeQueueUserWorkItem(WaitCallback callback, object state)
        {
            // UnsafeQueueUserWorkItem does not flow the caller's execution context to the pool
            // thread; the state again travels through the closure, which is why the pool's state
            // argument is null.
            ThreadPool.UnsafeQueueUserWorkItem((x) =>
            {
                CatchForAction.ExceptionToUIThread("WpfThreadPool Error",
                        new System.Action(() => callback(state)));
            }, null);
        }
    }
}
