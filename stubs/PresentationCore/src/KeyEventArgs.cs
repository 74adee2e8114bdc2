// Run-time stand-ins for WPF's keyboard event data (Mono has no PresentationCore): the classes that detail view models'
// key handlers take (005's DetailViewModelBase.OnKeyDwon) and the handler type its TryClose detaches, with WPF's names and
// bases, so that those view models load.
// No key event is raised here.
namespace System.Windows.Input
{
    /// <summary>
    /// The event data of an input device's event.
    /// </summary>
    public class InputEventArgs : RoutedEventArgs
    {
    }

    /// <summary>
    /// The event data of a keyboard event.
    /// </summary>
    public class KeyboardEventArgs : InputEventArgs
    {
    }

    /// <summary>
    /// The event data of a key going down or up.
    /// </summary>
    public class KeyEventArgs : KeyboardEventArgs
    {
        /// <summary>
        /// The key (WindowsBase's enum); no event sets it here, a test may through reflection.
        /// </summary>
        public Key Key { get; private set; }
    }

    /// <summary>
    /// The handler of a key event (UIElement.KeyDown).
    /// </summary>
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}
