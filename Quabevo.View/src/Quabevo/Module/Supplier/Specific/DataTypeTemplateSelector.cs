/*
 * Picks a data template for items, and it always returns StatisticTemplate whatever the item or
 * container is.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.View.SupplierResource.ViewModels;
namespace Quabevo.Module.Supplier.Specific
{
    public class DataTypeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StatisticTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Neither the item's type nor the container is looked at, so every item gets the same
            // template, or null if StatisticTemplate was never set.
            return this.StatisticTemplate;
        }
    }
}
