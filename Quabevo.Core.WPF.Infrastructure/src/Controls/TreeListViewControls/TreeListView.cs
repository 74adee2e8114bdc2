using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeListViewControls
{
    /// <summary>
    /// Tree of rows grown from one root: RootSource is the root item (or, when it is a list, the
    /// root items); children come from the item templates (HierarchicalDataTemplate).
    /// </summary>
    public class TreeListView : TreeView
    {
        public static readonly DependencyProperty RootSourceProperty =
            DependencyProperty.Register("RootSource", typeof(object), typeof(TreeListView), new UIPropertyMetadata(null, OnRootSourceChanged));

        public object RootSource
        {
            get { return GetValue(RootSourceProperty); }
            set { SetValue(RootSourceProperty, value); }
        }

        private static void OnRootSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tree = (TreeListView)d;
            if (e.NewValue == null)
                tree.ItemsSource = null;
            else if (e.NewValue is IEnumerable && !(e.NewValue is string))
                tree.ItemsSource = (IEnumerable)e.NewValue;
            else
                tree.ItemsSource = new[] { e.NewValue };
        }
    }
}
