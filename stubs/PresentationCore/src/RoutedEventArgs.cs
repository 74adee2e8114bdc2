// Run-time stand-in for WPF's System.Windows.RoutedEventArgs (Mono has no PresentationCore): the base of 064's DataRoutedEventArgs and its Handled flag.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    /// <summary>
    /// The event data of a routed event; here the base that event-argument classes derive from, and the Handled flag
    /// that the detail screens' Validate sets to stop a save.
    /// </summary>
    public class RoutedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
