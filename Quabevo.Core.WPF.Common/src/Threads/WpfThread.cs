/*
 * Wraps a plain or parameterized thread delegate so its body runs inside
 * CatchForAction.ExceptionToUIThread, and exposes the resulting unstarted background Thread
 * through BackgroundThread for the caller to start.
 */
namespace Quabevo.Core.WPF.Common.Threads
{
    using System.Threading;
    using Quabevo.Core.WPF.Common.Wrappers;

    /// <summary>
    /// 背景线程。
    /// </summary>
    public class WpfThread
    {
        /// <summary>
        /// 线程运行任务
        /// </summary>
        public Thread BackgroundThread { get; set; }

        public WpfThread(ThreadStart threadStart)
        {
            ThreadStart ts = new ThreadStart(() =>
            {
                CatchForAction.ExceptionToUIThread("WpfThread Error",
                        new System.Action(threadStart));
            });
            // The thread is created but not started; the caller calls BackgroundThread.Start, and
            // passes the argument there for the parameterized form.
            BackgroundThread = new Thread(ts);
            BackgroundThread.IsBackground = true; // 可以立刻中止
        }

        public WpfThread(ParameterizedThreadStart parameterizedThreadStart)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart((x) =>
            {
                // Errors from the parameterized form carry the label "WpfThreadPool Error", not
                // "WpfThread Error".
                CatchForAction.ExceptionToUIThread("WpfThreadPool Error",
                        new System.Action(() => parameterizedThreadStart(x)));
            });
            BackgroundThread = new Thread(pts);
            BackgroundThread.IsBackground = true; // 可以立刻中止
        }
    }
}
