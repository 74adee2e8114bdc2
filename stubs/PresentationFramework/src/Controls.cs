// Run-time stand-ins for WPF's element classes (Mono has no PresentationFramework): empty shells with WPF's names and base
// classes, so that types whose fields or base classes are WPF elements load. Nothing is drawn.
namespace System.Windows
{
    /// <summary>
    /// The base of elements with styles, data binding and resources.
    /// </summary>
    public class FrameworkElement : UIElement
    {
    }

    /// <summary>
    /// A top-level window.
    /// </summary>
    public class Window : Controls.ContentControl
    {
        /// <summary>Present so code that opens dialogs loads; nothing can be shown.</summary>
        public bool? ShowDialog()
        {
            throw new NotSupportedException();
        }

        /// <summary>The window that holds the element: here only a window itself, as no element is placed in one.</summary>
        public static Window GetWindow(DependencyObject dependencyObject)
        {
            return dependencyObject as Window;
        }

        /// <summary>Present so code that closes its window loads; nothing is shown, so nothing closes.</summary>
        public void Close()
        {
        }

        /// <summary>Present so code that reads a dialog's result loads.</summary>
        public bool? DialogResult
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// The base of elements with a template.
    /// </summary>
    public class Control : FrameworkElement
    {
    }

    /// <summary>
    /// A control with one piece of content.
    /// </summary>
    public class ContentControl : Control
    {
        /// <summary>The control's content.</summary>
        public object Content { get; set; }
    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// A block of text.
    /// </summary>
    public class TextBlock : FrameworkElement
    {
    }

    /// <summary>
    /// A text input box.
    /// </summary>
    public class TextBox : Primitives.TextBoxBase
    {
    }

    /// <summary>
    /// A push button.
    /// </summary>
    public class Button : Primitives.ButtonBase
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// The base of text input controls.
    /// </summary>
    public abstract class TextBoxBase : Control
    {
    }

    /// <summary>
    /// The base of buttons.
    /// </summary>
    public abstract class ButtonBase : ContentControl
    {
    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// A control that shows a list of items.
    /// </summary>
    public class ItemsControl : Control
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// The base of item lists with a selection.
    /// </summary>
    public abstract class Selector : ItemsControl
    {
    }

    /// <summary>
    /// The base of item lists with more than one selected item (the WPF Toolkit's DataGrid).
    /// </summary>
    public abstract class MultiSelector : Selector
    {
    }
}

namespace System.Windows
{
    /// <summary>
    /// The arguments of a value-changed event (a tree's SelectedItemChanged), which list view models take.
    /// </summary>
    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }

        public T NewValue { get; private set; }
    }
}
