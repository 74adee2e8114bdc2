/*
 * Two template selectors that choose by whether a tree node has children: Template2 for a node
 * with at least one child, Template1 for a leaf or a node whose Children is null. The first
 * expects ProdCategoryInfo items and the second CoreCategoryCn items; the item must be of that
 * type.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Data.Entity;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Base.Common
{
    public class CoreCategoryTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }


        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            var rootNode = item as ProdCategoryInfo;
            var children = rootNode.Children;
            if (children != null && children.Count() > 0)
            {
                return Template2;
            }

            return Template1;

        }

    }

    /// <summary>
    /// Same rule as CoreCategoryTemplateSelector, applied to CoreCategoryCn nodes.
    /// </summary>
    public class QuabevoCoreCategoryTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            var rootNode = item as CoreCategoryCn;
            var children = rootNode.Children;
            if (children != null && children.Count() > 0)
            {
                return Template2;
            }

            return Template1;

        }
    }

}
