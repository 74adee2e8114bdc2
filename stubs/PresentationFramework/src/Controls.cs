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
    }
}
