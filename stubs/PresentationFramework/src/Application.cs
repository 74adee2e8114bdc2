// Run-time stand-in for WPF's System.Windows.Application (Mono has no PresentationFramework): no WPF application runs here.
using System.Reflection;
using System.Windows.Threading;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    /// <summary>
    /// Derives from DispatcherObject (Mono's WindowsBase) as WPF's does, so callers' Current.Dispatcher still binds.
    /// </summary>
    public class Application : DispatcherObject
    {
        private Application()
        {
        }

        /// <summary>
        /// Always null: an Application can't be created without WPF, which is what the callers' null checks expect.
        /// </summary>
        public static Application Current
        {
            get { return null; }
        }

        /// <summary>
        /// Only so that methods naming Current.MainWindow (e.g. in their error paths) compile; no instance exists.
        /// </summary>
        public Window MainWindow
        {
            get { return null; }
        }
    }
}
