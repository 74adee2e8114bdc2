/*
 * Enables the associated element only when the bound grid has at least one item and no more than
 * one selected item.
 */
using Microsoft.Windows.Controls;

namespace Quabevo.View.Specific.DataGridOperationAreaBehaviors
{
    public class EnableWhenHasDataAndSelectZeroOrOne : Base
    {
        protected override void OnDataGridSelectionChanged()
        {
            if (ByDataGrid.Items.Count == 0)
                AssociatedObject.IsEnabled = false;
            else
            {
                // With items present, zero or one selected item enables the element; for example,
                // 2 selected disables it and 0 selected still enables it.
                if (ByDataGrid.SelectedItems.Count > 1)
                    AssociatedObject.IsEnabled = false;
                else
                    AssociatedObject.IsEnabled = true;
            }
        }
    }
}
