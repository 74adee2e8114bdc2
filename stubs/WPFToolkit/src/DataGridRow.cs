// Stand-in for the WPF Toolkit's DataGridRow and DataGridCell (Microsoft.Windows.Controls): row containers that know their item and index; draw nothing of their own.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    public class DataGridRow : Control
    {
        public object Item { get; internal set; }

        /// <summary>The row's index among the owning grid's items, or -1 when it is in no grid.</summary>
        public int GetIndex()
        {
            var owner = ItemsControl.ItemsControlFromItemContainer(this);
            return owner == null ? -1 : owner.ItemContainerGenerator.IndexFromContainer(this);
        }
    }

    public class DataGridCell : ContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof(bool), typeof(DataGridCell), new FrameworkPropertyMetadata(false));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
    }
}
