/*
 * Disables the associated element while the bound grid has no items and enables it otherwise,
 * rechecking whenever the grid is set or its selection changes.
 */
using System.Windows;

namespace Quabevo.View.Specific.DataGridOperationAreaBehaviors
{
    public class DisableWhenNoData : Base
    {
        protected override void OnDataGridSelectionChanged()
        {
            if (ByDataGrid.Items.Count == 0)
            {
                AssociatedObject.IsEnabled = false;
            }
            else
            {
                AssociatedObject.IsEnabled = true;
            }
        }
    }
}
