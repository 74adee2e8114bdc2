/*
 * A WPF DataTemplateSelector that ignores the item and container and returns whatever
 * StatisticTemplate holds, which is null if it was never set.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Module.Product.Specific
{
    public class DataTypeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StatisticTemplate
        {
            get;
            set;
        }

        public override DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            return StatisticTemplate;
        }


    }
}
