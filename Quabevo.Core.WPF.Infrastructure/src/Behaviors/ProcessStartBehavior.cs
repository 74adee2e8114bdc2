/*
 * Attached string property that makes an element start a command when the user activates it. The
 * change callback hooks Click on a Button or MenuItem and MouseLeftButtonUp on any other
 * FrameworkElement, all to one shared handler. At activation the handler reads the property from
 * the sender and passes it to StartProcess, which sends http links to HttpHelper and everything
 * else to Process.Start.
 */
using Quabevo.Core.Infrastructure.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class ProcessStartBehavior
    {
        #region Register Attach Property

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached(
            "Command",
                typeof(string),
                typeof(ProcessStartBehavior),
                new UIPropertyMetadata(string.Empty, CommandPropertyChanged));

        #endregion Register Attach Property

        #region Attach Property Member

        public static string GetCommand(DependencyObject obj)
        {
            return (string)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, string value)
        {
            obj.SetValue(CommandProperty, value);
        }

        private static void CommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Clearing the property returns here, so a handler attached by an earlier value stays
            // subscribed.
            if (e.NewValue.IsNullOrEmpty()) return;

            // The handler reads the current value of the property when it runs.

            if (d is Button)
            {
                d.SaftyInvoke<Button>(element =>
                {
                    // Removing before adding keeps a single subscription when the property is set
                    // several times; removing a handler that was never added has no effect.
                    element.Click -= OnElementActivated;
                    element.Click += OnElementActivated;
                });
            }
            else if (d is MenuItem)
            {
                d.SaftyInvoke<MenuItem>(element =>
                {
                    element.Click -= OnElementActivated;
                    element.Click += OnElementActivated;
                });
            }
            else
            {
                // Elements that are neither Button nor MenuItem have no Click event, so a mouse-up
                // on the element stands in for activation.
                d.SaftyInvoke<FrameworkElement>(element =>
                {
                    element.MouseLeftButtonUp -= OnElementActivated;
                    element.MouseLeftButtonUp += OnElementActivated;
                });
            }
        }

        private static void OnElementActivated(object sender, RoutedEventArgs e)
        {
            var cmd = GetCommand((DependencyObject)sender);
            // Because a cleared property leaves the handler attached, this check is what makes the
            // element do nothing after the command is emptied.
            if (string.IsNullOrEmpty(cmd)) return;
            StartProcess(cmd);
        }

        #endregion Attach Property Member
        private static void StartProcess(string cmd)
        {
            // An http:// link falls back to Internet Explorer and never throws; any other command
            // lets the exception of Process.Start through.
            if (cmd.StartsWith("http://"))
            {
                Quabevo.Core.Common.SOACaller.HttpHelper.OpenUrl(cmd);
                return;
            }
            // The whole string is used as the file name, so text such as "notepad a.txt" is looked
            // up as one file and not as a program with an argument.
            System.Diagnostics.Process.Start(cmd);
        }
    }
}
