/*
 * Declares a headered items control for a row group. Its only state is IsExpanded, a bindable bool
 * defaulting to false with no callback, so styles and templates decide what expanding shows.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl
{
    public class RowsGroupControl : HeaderedItemsControl
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(RowsGroupControl), new UIPropertyMetadata(false));

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public RowsGroupControl()
        {

        }
    }
}
