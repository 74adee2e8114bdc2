// Run-time stand-ins for WPF's mouse event data (Mono has no PresentationCore): the classes that the bill detail bases'
// mouse handlers take (008's BillDetailViewModel<T>.OpenAttachment), with WPF's names and bases, so that those view models
// load. No mouse event is raised here.
namespace System.Windows.Input
{
    /// <summary>
    /// The event data of a mouse event.
    /// </summary>
    public class MouseEventArgs : InputEventArgs
    {
    }

    /// <summary>
    /// The event data of a mouse button going down or up.
    /// </summary>
    public class MouseButtonEventArgs : MouseEventArgs
    {
    }
}
