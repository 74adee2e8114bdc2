// Run-time stand-in for WPF's System.Windows.RoutedEventArgs (Mono has no PresentationCore): the base of 064's DataRoutedEventArgs.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    /// <summary>
    /// The event data of a routed event; here only the base that event-argument classes derive from.
    /// </summary>
    public class RoutedEventArgs : EventArgs
    {
    }
}
