// In the namespace its callers import (103 CustomWindowBehavior, 087 ViewManager); kept in this WPF assembly as it extends Window.
namespace Quabevo.Core.Infrastructure.Extensions
{
    using System.Reflection;
    using System.Windows;

    /// <summary>
    /// Window helpers.
    /// </summary>
    public static class WindowExtensions
    {
        private static readonly FieldInfo ShowingAsDialogField =
            typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Whether the window is being shown modally (through ShowDialog).
        /// </summary>
        public static bool IsModal(this Window window)
        {
            return ShowingAsDialogField != null && (bool)ShowingAsDialogField.GetValue(window);
        }
    }
}
