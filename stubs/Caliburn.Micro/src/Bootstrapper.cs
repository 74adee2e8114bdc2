// Stands in for Caliburn.Micro 1.x: the bootstrapper, which hooks the application's events and shows the root view model.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    /// <summary>
    /// Hooks the running application: at Startup it calls Configure and then OnStartup; Exit,
    /// SessionEnding and unhandled dispatcher exceptions go to the matching overridables. Derived
    /// constructors run before Configure.
    /// </summary>
    public class BootstrapperBase
    {
        public BootstrapperBase(bool useApplication = true)
        {
            var entry = Assembly.GetEntryAssembly();
            if (entry != null && !AssemblySource.Instance.Contains(entry))
                AssemblySource.Instance.Add(entry);

            if (!useApplication) return;
            Application = Application.Current;
            if (Application == null) return;
            Application.Startup += (sender, e) =>
            {
                Configure();
                OnStartup(sender, e);
            };
            Application.Exit += (sender, e) => OnExit(sender, e);
            Application.SessionEnding += (sender, e) => OnSessionEnding(sender, e);
            Application.DispatcherUnhandledException += (sender, e) => OnUnhandledException(sender, e);
        }

        protected Application Application { get; set; }

        protected virtual void Configure() { }

        protected virtual void OnStartup(object sender, StartupEventArgs e) { }

        protected virtual void OnExit(object sender, EventArgs e) { }

        protected virtual void OnSessionEnding(object sender, EventArgs e) { }

        protected virtual void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) { }

        /// <summary>Creates the view model for the root view.</summary>
        protected virtual object GetInstance(Type service, string key)
        {
            return Activator.CreateInstance(service);
        }

        /// <summary>Shows the view model of the given type in a window.</summary>
        protected void DisplayRootViewFor(Type viewModelType, IDictionary<string, object> settings = null)
        {
            new WindowManager().ShowWindow(GetInstance(viewModelType, null), null, settings);
        }
    }

    /// <summary>A bootstrapper whose start shows TRootModel.</summary>
    public class Bootstrapper<TRootModel> : BootstrapperBase
    {
        public Bootstrapper(bool useApplication = true) : base(useApplication)
        {
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            DisplayRootViewFor(typeof(TRootModel));
        }
    }
}
