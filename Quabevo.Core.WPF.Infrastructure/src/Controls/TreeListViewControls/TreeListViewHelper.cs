/*
 * Declares two attached double properties, MinWidth and MaxWidth, that any element can carry. Only
 * storage and the static Get/Set accessors live here; nothing in this class reads the values.
 */
using System.Windows;

namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeListViewControls
{
    public class TreeListViewHelper
    {
        /// <summary>
        /// The NaN default lets a consumer tell an unset width from an explicit 0. Both properties
        /// share this default.
        /// </summary>
        public static readonly DependencyProperty MinWidthProperty =
            DependencyProperty.RegisterAttached("MinWidth", typeof(double), typeof(TreeListViewHelper), new UIPropertyMetadata(double.NaN));

        public static double GetMinWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(MinWidthProperty);
        }

        public static void SetMinWidth(DependencyObject obj, double value)
        {
            obj.SetValue(MinWidthProperty, value);
        }

        public static readonly DependencyProperty MaxWidthProperty =
        DependencyProperty.RegisterAttached("MaxWidth", typeof(double), typeof(TreeListViewHelper), new UIPropertyMetadata(double.NaN));

        public static double GetMaxWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(MaxWidthProperty);
        }

        public static void SetMaxWidth(DependencyObject obj, double value)
        {
            obj.SetValue(MaxWidthProperty, value);
        }
    }
}
