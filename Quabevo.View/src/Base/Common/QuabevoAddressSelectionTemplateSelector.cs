/*
 * Chooses Template2 for a SysAdminParam node with at least one child, and Template1 for a leaf or
 * a node whose Children is null, so parent and leaf entries can look different; items must be
 * SysAdminParam.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Data.Entity;

namespace Quabevo.View.Base.Common
{
    public class QuabevoAddressSelectionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            var rootNode = item as SysAdminParam;
            var children = rootNode.Children;
            if (children != null && children.Count() > 0)
            {
                return Template2;
            }

            return Template1;

        }
    }


}
