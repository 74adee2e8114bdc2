/*
 * A behavior for a DataGridEx that shows or collapses the delivered-count and not-delivered-count
 * columns according to its IsReadOnly dependency property.
 */
using System.Windows;
using Microsoft.Windows.Controls;
using System.Windows.Interactivity;
using Microsoft.Windows.Controls.DataGridEx;
using Quabevo.Core.WPF.Common.LanguageEx;

namespace Quabevo.Module.PurchaseOrder.Specific
{
    public class ModeVisableBehavior : Behavior<DataGridEx>
    {
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Defaults to true. WPF runs the changed callback only when the value actually changes, so
        /// leaving the default in place does not touch the columns.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
                DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ModeVisableBehavior),
                                                new PropertyMetadata(true, OnIsEnabledChanged));

        private static void OnIsEnabledChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as ModeVisableBehavior).OnIsReadOnlyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnIsReadOnlyChanged(bool oldValue, bool newValue)
        {
            foreach (DataGridColumn column in AssociatedObject.Columns)
            {
                // Columns are matched by the text of their header against the localized names. A
                // header whose text differs from the current language's values is left alone.
                if (column.Header.ToString() == LanguageReader.GetValue("DeliveredCount") || column.Header.ToString() == LanguageReader.GetValue("NoDeliveredCount"))
                {
                    // Only the new value matters: true shows the two columns and false collapses
                    // them.
                    column.Visibility = newValue ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
    }
}
