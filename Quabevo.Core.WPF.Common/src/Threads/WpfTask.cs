/*
 * Starts a delegate on a task or on a dedicated background thread and guards against re-entry.
 * When the delegate's target exposes a public DicDoingEvent property holding a Dictionary<string,
 * bool>, the entry for a key built from the target's hash code and the calling method's name is
 * set true while the work runs. A second start with the same key while that entry is true is
 * skipped. The work runs inside CatchForAction.ExceptionToUIThread under a label, and the flag is
 * reset to false in a finally block or on the cancellation paths.
 */
namespace Quabevo.Core.WPF.Common.Threads
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using Quabevo.Core.WPF.Common.Wrappers;

    public static class WpfTask
    {
        /// <summary>
        /// 并行任务执行；支持单实例运行（防重入）；有异常保护进入异常统一处理
        /// </summary>
        /// <param name="action">需要执行的代码委托</param>
        /// <param name="cancelToken">默认为null，不等待执行；不为null时暂停一段时间检查，取消不再执行</param>
        /// <returns>new Task</returns>
        public static Task FactoryStartNew(Action action, CancellationTokenSource cancelToken = null)
        {
            StackTrace st = new StackTrace();
            // Frame 1 is the method that called FactoryStartNew, so the key uses the caller's
            // name, not the lambda's; for example, target hash 1234 and caller OnSaveClick give
            // the key "1234_OnSaveClick".
            StackFrame sf = st.GetFrame(1);
            MethodBase currentMethodName = sf.GetMethod();

            // Target is null for a static method delegate, which leaves dic and key null and turns
            // the guard off.
            object target = action.Target;
            Dictionary<string, bool> dic = null;
            string key = null;
            if (target != null)
            {
                key = string.Format("{0}_{1}", target.GetHashCode(), currentMethodName.Name);
                // The property is looked up by name on the target's runtime type; if it is
                // missing, null, or not a Dictionary<string, bool>, the work runs without the
                // guard.
                PropertyInfo property = target.GetType().GetProperty("DicDoingEvent");
                if (property != null)
                {
                    dic = property.GetValue(target, null) as Dictionary<string, bool>;
                    // A duplicate start returns an already started empty task, so callers can
                    // still wait on the result or chain onto it.
                    if (dic != null)
                    {
                        // 同样的事件正在进行中：
                        if (dic.ContainsKey(key) && dic[key])
                        {
                            // 返回一个空任务
                            return Task.Factory.StartNew(() => { });
                        }
                        else
                        {
                            dic[key] = true;// 标记事件正在执行
                        }
                    }
                }
            }

            Action actionRun = () =>
            {
                // With a token, the work waits one second before starting, so a cancel in that
                // window stops it before the action runs and clears the flag here.
                if (cancelToken != null)
                {
                    // wait before begin to run.
                    Thread.Sleep(TimeSpan.FromMilliseconds(1000));
                    // task was cancelled before even started to really run.
                    if (cancelToken.IsCancellationRequested)
                    {
                        if (dic != null && key != null)
                        {
                            dic[key] = false;
                        }
                        return;
                    }
                }

                // The action runs inside CatchForAction.ExceptionToUIThread under the label
                // "Factory Task Error", and the finally resets the flag whether the action returns
                // or throws.
                CatchForAction.ExceptionToUIThread("Factory Task Error", new Action(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        if (dic != null && key != null)
                        {
                            // If the task is cancelled during the wait or before it starts, this
                            // finally never runs, so the key is cleared on those paths instead.
                            dic[key] = false;
                        }
                    }
                }));
            };

            if (cancelToken != null)
            {
                // Passing the token lets the task be cancelled before it begins, and in that case
                // actionRun never runs.
                Task task = Task.Factory.StartNew(() => { actionRun(); }, cancelToken.Token);
                // This continuation fires only when the task ends in the Canceled state, which
                // clears the flag that actionRun never got to reset.
                task.ContinueWith(t =>
                {
                    if (dic != null && key != null)
                    {
                        dic[key] = false;
                    }
                }, TaskContinuationOptions.OnlyOnCanceled);
                return task;
            }
            // Without a token there is no delay and no cancellation path.
            return Task.Factory.StartNew(() => { actionRun(); });
        }

        /// <summary>
        /// 线程执行；支持单实例运行（防重入）；有异常保护进入异常统一处理
        /// </summary>
        /// <param name="action">需要执行的代码委托</param>
        public static void ThreadStart(Action action)
        {
            // Uses the same guard as FactoryStartNew, but a duplicate start simply returns because
            // there is no task to hand back.
            StackTrace st = new StackTrace();
            StackFrame sf = st.GetFrame(1);
            MethodBase currentMethodName = sf.GetMethod();

            object target = action.Target;
            Dictionary<string, bool> dic = null;
            string key = null;
            if (target != null)
            {
                key = string.Format("{0}_{1}", target.GetHashCode(), currentMethodName.Name);
                PropertyInfo property = target.GetType().GetProperty("DicDoingEvent");
                if (property != null)
                {
                    dic = property.GetValue(target, null) as Dictionary<string, bool>;
                    if (dic != null)
                    {
                        // 同样的事件正在进行中：
                        if (dic.ContainsKey(key) && dic[key])
                        {
                            return;
                        }
                        else
                        {
                            dic[key] = true;// 标记事件正在执行
                        }
                    }
                }
            }

            // A background thread does not keep the process alive at exit; the finally clears the
            // flag after the action finishes or throws.
            new Thread(new ThreadStart(() =>
            {
                CatchForAction.ExceptionToUIThread("Thread Error", new Action(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        if (dic != null && key != null)
                        {
                            dic[key] = false;
                        }
                    }
                }));
            }))
            { IsBackground = true }.Start();
        }
    }
}
