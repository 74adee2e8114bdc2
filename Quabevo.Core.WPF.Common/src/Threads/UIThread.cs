/*
 * Static helpers that send work to the dispatcher of Application.Current and tell whether the
 * caller is already on that dispatcher's thread. Every method first checks Application.Current,
 * and when no WPF Application object exists it does nothing or returns false. Invoke waits for the
 * action to finish, BeginInvoke only queues it, and Sleep4ReleaseCpu chooses between pumping the
 * dispatcher and a plain 1 ms sleep based on IsCurrentUIThread.
 */
namespace Quabevo.Core.WPF.Common.Threads
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    public class UIThread
    {
        /// <summary>
        /// Compares the managed thread id of the dispatcher's thread with the calling thread's id;
        /// with no application it reports false, so callers take their non-UI branch.
        /// </summary>
        public static bool IsCurrentUIThread()
        {
            if (Application.Current == null)
            {
                return false;
            }
            else
            {
                return Application.Current.Dispatcher.Thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId;
            }
        }
        public static void Invoke(Action action)
        {
            if (Application.Current == null)
            {
                return;
            }
            // Send is the highest dispatcher priority and Invoke blocks, so the caller waits until
            // the action has run ahead of other queued work.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, action);
        }
        public static void Invoke(Action action, DispatcherPriority priority)
        {
            if (Application.Current == null)
            {
                return;
            }
            Application.Current.Dispatcher.Invoke(priority, action);
        }
        public static void BeginInvoke(Action action)
        {
            if (Application.Current == null)
            {
                return;
            }
            // Queues without waiting; Render priority runs after Send, Normal and DataBind work
            // but before Loaded, Input and Background items.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, action);
        }
        public static void BeginInvoke(Action action, DispatcherPriority priority)
        {
            if (Application.Current == null)
            {
                return;
            }
            Application.Current.Dispatcher.BeginInvoke(priority, action);
        }
        /// <summary>
        /// 在主线程执行时Sleep，以使设置的动画效果有视觉上的变化。
        /// 非主线程不需sleep，高效利用线程，否则后续UI线程上的Invoke，BeginInvoke的操作将会等待太长。
        /// 在线程上运行时，仅Sleep 1毫秒，为了使其它线程可以共享CPU资源。
        /// </summary>
        public static void Sleep4ReleaseCpu()
        {
            // On the UI thread, a blocking Invoke at Background priority waits until the queued
            // render and input work has been processed before its 10 ms sleep runs, so pending
            // visual changes can appear; other threads only yield for 1 ms.
            if (IsCurrentUIThread())
            {
                if (Application.Current == null)
                {
                    return;
                }
                // 释放CPU资源给后端，后端有效线程数越多，效率从理论上来讲越高。
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)delegate
                {
                    Thread.Sleep(10);
                });
            }
            else
            {
                // 释放CPU资源，1毫秒就够了。
                Thread.Sleep(1);
            }
        }
    }
}
