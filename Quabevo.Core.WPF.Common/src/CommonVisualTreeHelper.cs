namespace Quabevo.Core.Infrastructure.Helpers
{
    using System.Windows;
    using Quabevo.Core.WPF.Common.Extensions;

    /// <summary>
    /// Finds named parts inside a control's template (e.g. a list's search panel).
    /// </summary>
    public static class CommonVisualTreeHelper
    {
        /// <summary>
        /// The first visual descendant of parent named name, searched depth first; null if there
        /// is none or parent is null.
        /// </summary>
        public static FrameworkElement GetVisualChildByName(DependencyObject parent, string name)
        {
            return parent.FindVisualChild(name);
        }
    }
}
