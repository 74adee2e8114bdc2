/*
 * Empty control that TreeViewEx accepts as its own item container.
 */
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx
{
    public class TreeViewItemSeparator : System.Windows.Controls.Control
    {
    }
}
