/*
 * Declares an attached boolean property, ClearSelectedWhenLoadded, that XAML can set on any
 * DependencyObject through the static Get/Set pair; it defaults to false and is registered with a
 * change callback.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public static class ClearDataGridSelectBehavior
    {
        public static bool GetClearSelectedWhenLoadded(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClearSelectedWhenLoaddedProperty);
        }
        public static void SetClearSelectedWhenLoadded(DependencyObject obj, bool value)
        {
            obj.SetValue(ClearSelectedWhenLoaddedProperty, value);
        }
        private static void OnClearSelectedWhenLoaddedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The registered name must match the Get/Set method suffix so XAML can find the accessors.
        /// </summary>
        public static readonly DependencyProperty ClearSelectedWhenLoaddedProperty =
             DependencyProperty.RegisterAttached(
               "ClearSelectedWhenLoadded",
               typeof(bool),
               typeof(ClearDataGridSelectBehavior),
               new UIPropertyMetadata(false, OnClearSelectedWhenLoaddedChanged));
    }
}
