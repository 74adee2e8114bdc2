/*
 * Picks Style2 for a ProdCategoryInfo node that has at least one child, and Style1 for a leaf,
 * including one whose Children is null; the item must be a ProdCategoryInfo.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Data.Entity;

namespace Quabevo.View.Base.Common
{
    public class CoreCategoryStyleSelector : StyleSelector
    {
        //Create properties for each style
        public Style Style1 { get; set; }
        public Style Style2 { get; set; }


        public override Style SelectStyle(object item, DependencyObject container)
        {
            var rootNode = item as ProdCategoryInfo;
            var children = rootNode.Children;
            if (children != null && children.Count() > 0)
            {
                return Style2;
            }

            return Style1;
        }
    }
}
