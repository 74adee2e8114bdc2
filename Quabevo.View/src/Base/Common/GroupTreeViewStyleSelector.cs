/*
 * Style counterpart of DataTypeTemplateSelector: NodeStyle for items whose exact type is
 * ContainerFilterItem, and StatisticStyle for all others, including subclasses.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Base.Common
{
    public class GroupTreeViewStyleSelector : StyleSelector
    {
        public Style NodeStyle { get; set; }

        public Style StatisticStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            var itemType = item.GetType();
            if (itemType == typeof(ContainerFilterItem))
            {
                return NodeStyle;
            }

            return StatisticStyle;
        }
    }
}
