/*
 * When the shell window loads, a background loop starts that scrolls EvaluationListView to its
 * next item every ten seconds and wraps back to the first. While the list is missing or empty, the
 * loop only waits. Exceptions are reported through QuabevoErrorLogInfo, and the loop keeps running
 * after each one, so it never exits.
 */
using System;
using System.Windows;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.WPF.Common.Threads;
using System.Threading;
using Quabevo.Core.WPF.Infrastructure.Controls.MaskNavigationControl;

namespace Quabevo.Shell.Views
{
    /// <summary>
    /// ShellView.xaml 的交互逻辑
    /// </summary>
    public partial class ShellView
    {
        public ShellView()
        {
            InitializeComponent();
        }

        private void ShellView_OnLoaded(object sender, RoutedEventArgs e)
        {
            StartEvaluationRolling();
        }

        private void StartEvaluationRolling()
        {
            WpfTask.FactoryStartNew(() =>
            {
                // Starting at -1 makes the first increment land on item 0.
                int index = -1;
                while (true)
                {
                    try
                    {
                        if (EvaluationListView == null || EvaluationListView.Items == null || EvaluationListView.Items.Count == 0)
                        {
                            Thread.Sleep(10000);
                            continue;
                        }

                        index += 1;
                        // Wrapping here also covers a list that has shrunk since the last pass.
                        if (index >= EvaluationListView.Items.Count) index = 0;

                        var nextItem = EvaluationListView.Items[index];
                        // ScrollIntoView touches the control, so it is invoked on the UI thread.
                        UIThread.Invoke(() => EvaluationListView.ScrollIntoView(nextItem));
                        Thread.Sleep(10000);
                    }
                    catch (Exception e)
                    {
                        // Each error is reported and followed by the same pause, so a repeating
                        // failure is logged at most once every ten seconds.
                        var exceptionManager = QuabevoErrorLogInfo.New(0, 0, null, e, QuabevoErrorLogType.MainProgram);
                        exceptionManager.Request();
                        Thread.Sleep(10000);
                    }
                }
            });
        }

        private void InitialReminderBubble()
        {
        }
    }
}
