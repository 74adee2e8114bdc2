/*
 * Returns NodeTemplate only when the item's exact runtime type is ContainerFilterItem, and
 * StatisticTemplate for everything else, derived types included; the item must not be null.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Base.Common
{
    public class DataTypeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NodeTemplate { get; set; }

        public DataTemplate StatisticTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var itemType = item.GetType();
            if (itemType == typeof(ContainerFilterItem))
            {
                return NodeTemplate;
            }

            return StatisticTemplate;
        }
    }
}
