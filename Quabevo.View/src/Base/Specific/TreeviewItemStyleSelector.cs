/*
 * Picks a style for each TreeViewItemEx container by its position within its parent items control:
 * last item, first item, or normal, with top-level (Level 1) items also given an 18-unit left
 * margin.
 */
using System.Windows.Controls;
using System.Windows;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;

namespace Quabevo.View.Base.Specific
{
    public class TreeviewItemStyleSelector : StyleSelector
    {
        public Style FirstItemStyle { get; set; }

        public Style NormalItemStyle { get; set; }

        public Style LastItemStyle { get; set; }

        /// <summary>
        /// The last-item test runs before the first-item test, so a host holding a single item
        /// returns LastItemStyle. Containers that are not TreeViewItemEx, or that have no host, get
        /// NormalItemStyle.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            TreeViewItemEx tvi = container as TreeViewItemEx;
            
            if (tvi != null)
            {
                if (tvi.Level == 1)
                {
                    // This margin is set as a side effect each time a style is chosen for a
                    // top-level container.
                    tvi.Margin = new Thickness(18, 0, 0, 0);

                    ItemsControl host = ItemsControl.ItemsControlFromItemContainer(tvi);
                    if (host == null)
                        return NormalItemStyle;

                    if (Equals(host.Items[host.Items.Count - 1], item))
                        return LastItemStyle;

                    if (Equals(host.Items[0], item))
                        return FirstItemStyle;
                }
                else
                {
                    ItemsControl host = ItemsControl.ItemsControlFromItemContainer(tvi);
                    if (host == null)
                        return NormalItemStyle;

                    if (Equals(host.Items[host.Items.Count - 1], item))
                        return LastItemStyle;

                    if (Equals(host.Items[0], item))
                        return FirstItemStyle;
                }
            }

            return NormalItemStyle;
        }
    }
}
