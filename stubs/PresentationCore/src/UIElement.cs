// Run-time stand-ins for WPF's visual base classes (Mono has no PresentationCore): empty shells with WPF's names and base
// classes, so that types whose fields or base classes are WPF elements load. Nothing is drawn.
namespace System.Windows.Media
{
    /// <summary>
    /// The base of everything drawn; derives from DependencyObject (Mono's WindowsBase) as WPF's does.
    /// </summary>
    public abstract class Visual : DependencyObject
    {
    }
}

namespace System.Windows
{
    /// <summary>
    /// The base of elements with input and layout.
    /// </summary>
    public class UIElement : Media.Visual
    {
        /// <summary>A key went down on the element (never raised here).</summary>
        public event Input.KeyEventHandler KeyDown;
    }
}
