/*
 * When IsBindingColumnHeaderWidth changes on an element, it binds that element's Width to the
 * FullWidth of the column headers presenter. The presenter is looked up in the template of the
 * nearest ScrollViewer found in the logical tree. The binding is made in that ScrollViewer's
 * Loaded handler, because a template part can be looked up only after the template has been
 * applied. The change callback runs on any change, so setting the value back to false also wires
 * the handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;
using Microsoft.Windows.Controls.Primitives;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class DataGridColumnHeaderWidthBehavior
    {
        #region 是否绑定DataGirdColumnHeader宽度

        public static readonly DependencyProperty IsBindingColumnHeaderWidthProperty =
            DependencyProperty.RegisterAttached("IsBindingColumnHeaderWidth", typeof (bool),
                typeof (DataGridColumnHeaderWidthBehavior), new UIPropertyMetadata(false, IsBindingColumnHeaderWidthPropertyChanged));

        public static bool GetIsBindingColumnHeaderWidth(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsBindingColumnHeaderWidthProperty);
        }

        public static void SetIsBindingColumnHeaderWidth(DependencyObject obj, bool value)
        {
            obj.SetValue(IsBindingColumnHeaderWidthProperty, value);
        }

        private static void IsBindingColumnHeaderWidthPropertyChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            d.SaftyInvoke<Grid>(grid =>
            {
                // The search goes through the logical tree. If no ScrollViewer is found, no
                // binding is made.
                var scrollviewer = grid.FindAncestorByLogicalTree<ScrollViewer>();
                if (scrollviewer == null) return;
                scrollviewer.Loaded+=(s,arg)=>
                {
                    // The cast expects the part named PART_ColumnHeadersPresenter to be a
                    // DataGridColumnHeadersPresenter. A part of another type throws
                    // InvalidCastException.
                    var dataGridColumnHeadersPresenter = (DataGridColumnHeadersPresenter)
                        scrollviewer.Template.FindName("PART_ColumnHeadersPresenter", scrollviewer);
                    var binding = new Binding
                    {
                        Path = new PropertyPath("FullWidth"),
                        Source = dataGridColumnHeadersPresenter
                    };
                    // From then on, the element's width follows the headers' full width as columns
                    // are resized.
                    grid.SetBinding(Grid.WidthProperty, binding);
                };
            });
        }
        #endregion
    }
}
