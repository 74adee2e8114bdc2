namespace Quabevo.Core.WPF.Common.Wrappers
{
    using System;
    using Quabevo.Core.WPF.Common.Threads;

    /// <summary>
    /// Runs work off the UI thread so that its exceptions reach the application's UI exception
    /// handler instead of ending the thread or the process.
    /// </summary>
    public static class CatchForAction
    {
        /// <summary>
        /// Runs the action; an exception it throws is thrown again on the UI thread, wrapped with
        /// the title, for the dispatcher's unhandled-exception handler to report.
        /// </summary>
        public static void ExceptionToUIThread(string title, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // Queued, not waited for; without a WPF Application UIThread runs nothing, so the
                // exception stops here.
                UIThread.BeginInvoke(() => { throw new Exception(title, ex); });
            }
        }
    }
}
