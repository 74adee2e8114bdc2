/*
 * Two attached boolean properties that restrict what a TextBox accepts by marking preview events
 * as handled. IsOnlyInputDigit rejects a whole input chunk when any character in it is not a
 * digit, and IsPreventInputSpace swallows the Space key. Each change of either property adds
 * another anonymous handler, and none is ever removed. The handlers do not read the property
 * value.
 */
using Quabevo.Core.Infrastructure.Extensions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    /// <summary>
    /// There are some restrictions to TextBoxs.
    /// </summary>
    public class TextLimitBehavior
    {
        #region Register Attach Property

        public static readonly DependencyProperty IsOnlyInputDigitProperty =
            DependencyProperty.RegisterAttached(
                "IsOnlyInputDigit",
                typeof(bool),
                typeof(TextLimitBehavior),
                new UIPropertyMetadata(
                    false,
                    IsOnlyInputDigitPropertyChanged));

        #endregion Register Attach Property

        #region Attach Property Member

        public static bool GetIsOnlyInputDigit(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsOnlyInputDigitProperty);
        }

        public static void SetIsOnlyInputDigit(DependencyObject obj, bool value)
        {
            obj.SetValue(IsOnlyInputDigitProperty, value);
        }

        private static void IsOnlyInputDigitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SaftyInvoke<TextBox>(txt =>
            {
                txt.PreviewTextInput += (_, ee) =>
                {
                    // Empty input is let through without checks.
                    if (ee.Text.IsNullOrEmpty() == false)
                    {
                        // A chunk is rejected as a whole, so typing "12a" through an input method
                        // inserts nothing. Char.IsDigit also accepts Unicode decimal digits of
                        // other scripts, not only 0-9. Text pasted from the clipboard does not go
                        // through PreviewTextInput.
                        if (ee.Text.Any(c => !Char.IsDigit(c)))
                        {
                            ee.Handled = true;
                        }
                    }
                };
            });
        }

        #endregion Attach Property Member

        #region Register Attach Property

        public static readonly DependencyProperty IsPreventInputSpaceProperty =
            DependencyProperty.RegisterAttached(
                "IsPreventInputSpace",
                typeof(bool),
                typeof(TextLimitBehavior),
                new UIPropertyMetadata(
                    false,
                    IsPreventInputSpacePropertyChanged));

        #endregion Register Attach Property

        #region Attach Property Member

        public static bool GetIsPreventInputSpace(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsPreventInputSpaceProperty);
        }

        public static void SetIsPreventInputSpace(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPreventInputSpaceProperty, value);
        }

        private static void IsPreventInputSpacePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SaftyInvoke<TextBox>(txt =>
            {
                txt.PreviewKeyDown += (_, ee) =>
                {
                    // A space typed into a TextBox does not raise PreviewTextInput, so it has to
                    // be caught as a key here; spaces that arrive by paste are not blocked.
                    if (ee.Key == Key.Space)
                        ee.Handled = true;
                };
            });
        }

        #endregion Attach Property Member
    }
}
