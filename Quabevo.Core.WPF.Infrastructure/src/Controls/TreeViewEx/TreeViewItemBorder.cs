using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx
{
    /// <summary>
    /// A content host that has a ShowArrow flag for the item template to use.
    /// </summary>
    public class TreeViewItemBorder : ContentControl
    {
        public static readonly DependencyProperty ShowArrowProperty =
                      DependencyProperty.Register("ShowArrow", typeof(bool), typeof(TreeViewItemBorder), new UIPropertyMetadata(false));

        public bool ShowArrow
        {
            get { return (bool)this.GetValue(ShowArrowProperty); }
            set { this.SetValue(ShowArrowProperty, value); }
        }
    }
}
