/*
 * Chooses a tree item style for supplier groups: items whose group code is "other" get
 * OtherGroupItemStyle, and all others get NormalGroupItemStyle.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Module.Supplier.ViewModels;

namespace Quabevo.Module.Supplier.Specific
{
    public class GroupTreeViewStyleSelector : StyleSelector
    {
        public Style OtherGroupItemStyle { get; set; }

        public Style NormalGroupItemStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            var supplierGroupView = item as SupplierGroupView;
            // The == comparison is ordinal and case-sensitive, so a code of "Other" takes the
            // normal style.
            if (supplierGroupView.Info.GroupCode == "other")
            {
                return OtherGroupItemStyle;
            }
            return NormalGroupItemStyle;
        }
    }
}
