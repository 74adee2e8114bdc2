/*
 * Picks the tree view item style for a product category. Level 3 categories get
 * FinalChildItemStyle, a category whose CatCode is "other" gets OtherItemStyle, and every other
 * category gets StatisticStyle.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Module.Product.Specific
{
    public class GroupTreeViewStyleSelector : StyleSelector
    {
        public Style OtherItemStyle
        {
            get;
            set;
        }
        public Style FinalChildItemStyle
        {
            get;
            set;
        }
        public Style StatisticStyle
        {
            get;
            set;
        }

        public override Style SelectStyle(object item, System.Windows.DependencyObject container)
        {
            ProdCategoryInfo categoryInfo = item as ProdCategoryInfo;
            // Level is tested first, so a level 3 category coded "other" still gets
            // FinalChildItemStyle.
            if (categoryInfo.Level == 3)
            {
                return FinalChildItemStyle;
            }
            else if (categoryInfo.CatCode == "other")
            {
                return OtherItemStyle;
            }
            return StatisticStyle; ;
        }

    }
}
