/*
 * Starts a BackgroundWorker that allows cancellation, runs the work delegate through DoWork and
 * the completion delegate through RunWorkerCompleted, and returns the worker so the caller can
 * request cancellation.
 */
namespace Quabevo.Core.WPF.Common.Threads
{
    using System;
    using System.ComponentModel;

    public sealed class WpfBackgroundWorker
    {
        public static BackgroundWorker RunWorkerAsync(Action<object, DoWorkEventArgs> doWork, Action<object, RunWorkerCompletedEventArgs> runWorkCompleted)
        {
            var bg = new BackgroundWorker() { WorkerSupportsCancellation = true };
            bg.DoWork += (object sender, DoWorkEventArgs args) =>
            {
                try
                {
                    doWork(sender, args);
                }
                catch (Exception e)
                {
                    throw e;
                }
            };
            bg.RunWorkerCompleted += (object s, RunWorkerCompletedEventArgs e) =>
            {
                runWorkCompleted(s, e);
            };
            // Both handlers are attached before the start, so neither event can fire before its
            // handler exists.
            bg.RunWorkerAsync();
            return bg;
        }
    }
}
