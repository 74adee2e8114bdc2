/*
 * Picks a style for group tree items, and it always returns NormalGroupItemStyle whatever the item
 * or container is.
 */
using System.Windows.Controls;
using System.Windows;
using Quabevo.Data.Entity;

namespace Quabevo.Module.Supplier.Specific
{
    public class GroupTreeViewStyleSelector : StyleSelector
    {
        public Style OtherGroupItemStyle { get; set; }
        public Style NormalGroupItemStyle { get; set; }

        /// <summary>
        /// Neither the item nor the container changes the result, so OtherGroupItemStyle never gets
        /// picked here.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            return NormalGroupItemStyle;
        }

    }
}
