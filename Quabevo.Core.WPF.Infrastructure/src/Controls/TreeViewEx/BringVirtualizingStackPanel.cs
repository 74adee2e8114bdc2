/*
 * Makes VirtualizingStackPanel's protected BringIndexIntoView callable from outside the panel.
 */
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx
{
    public class BringVirtualizingStackPanel : VirtualizingStackPanel
    {
        public void BringIntoView(int index)
        {
            this.BringIndexIntoView(index);
        }
    }
}
