// Run-time stand-ins for WPF's mouse button event data (Mono has no PresentationCore): the class that 008's bill
// detail base takes in its handlers, with WPF's names and bases, so that the bill detail view models load.
// No mouse event is raised here.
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
