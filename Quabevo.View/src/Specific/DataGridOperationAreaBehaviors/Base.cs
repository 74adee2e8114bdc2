/*
 * Keeps a UI element's state in step with a DataGrid. Setting ByDataGrid detaches from the
 * previous grid, runs the derived check once for the new grid, and then reruns it on each
 * SelectionChanged of that grid. Derived classes supply the check through
 * OnDataGridSelectionChanged, which reads ByDataGrid and AssociatedObject.
 */
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls;

namespace Quabevo.View.Specific.DataGridOperationAreaBehaviors
{
    public abstract class Base : Behavior<UIElement>
    {
        #region Add Dependency Property

        public static readonly DependencyProperty ByDataGridProperty = DependencyProperty.Register("ByDataGrid", typeof(Microsoft.Windows.Controls.DataGrid), typeof(Base), new PropertyMetadata(null, OnByDataGridPropertyChanged));

        public Microsoft.Windows.Controls.DataGrid ByDataGrid { get { return (Microsoft.Windows.Controls.DataGrid)GetValue(ByDataGridProperty); } set { SetValue(ByDataGridProperty, value); } }

        #endregion

        #region Event Handler

        private static void OnByDataGridPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source_cast = d as Base; if (source_cast == null) return;

            var old_grid = e.OldValue as Microsoft.Windows.Controls.DataGrid;
            // Unhook the previous grid so it no longer drives this behavior; when the new value is
            // null, this unhooking is all that happens.
            if (old_grid != null) old_grid.SelectionChanged -= source_cast.ByDataGrid_SelectionChanged;
            if (source_cast.ByDataGrid == null) return;

            // Evaluate once right away so the element reflects the new grid before any selection
            // change occurs.
            source_cast.OnDataGridSelectionChanged();

            // Removing before adding keeps at most one subscription to this grid.
            source_cast.ByDataGrid.SelectionChanged -= source_cast.ByDataGrid_SelectionChanged;
            source_cast.ByDataGrid.SelectionChanged += source_cast.ByDataGrid_SelectionChanged;
        }

        void ByDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.OnDataGridSelectionChanged();
        }

        #endregion

        protected abstract void OnDataGridSelectionChanged();
    }
}
