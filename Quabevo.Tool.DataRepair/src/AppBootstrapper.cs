/*
 * Starts the data repair tool. Configure registers assemblies and singleton services with
 * ClassFactory, and OnStartup opens ShellViewModel as the root window. Every unhandled dispatcher
 * exception goes to HandleException, which shows the full exception text. That text appears in an
 * ErrorReportView owned by the main window, or in a plain message box when there is no main window
 * yet.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Tool.DataRepair.ViewModels;
using Quabevo.Core.Container;
using System.Windows;
using System.Reflection;
using System.Windows.Threading;
using Quabevo.Core.Common.Helpers;
using Quabevo.Tool.DataRepair.Specific;

namespace Quabevo.Tool.DataRepair
{
    class AppBootstrapper : BootstrapperBase
    {
        /// <summary>
        /// Assemblies are registered before the singletons, and Quabevo.View is added to
        /// AssemblySource so Caliburn can find views for these view models.
        /// </summary>
        protected override void Configure()
        {
            base.Configure(); 
            RegistryHelper.GetClientRegistryInfo();
            View.Base.ViewLoader.RegisterAssemblies();
            ClassFactory.RegisterAssemblies(
                Assembly.Load("Quabevo.Data.Service")
                , Assembly.Load("Quabevo.Data.Repository")
                , Assembly.GetExecutingAssembly());

            ClassFactory.RegisterTypeSingleInstance<WindowManager, IWindowManager>();
            ClassFactory.RegisterTypeSingleInstance<EventAggregator, IEventAggregator>();
            ClassFactory.RegisterTypeSingleInstance<ShellViewModel, IShellViewModel>();

            var viewAssembly = Assembly.Load("Quabevo.View");
            // The Contains check keeps the view assembly from being added twice if AssemblySource
            // already holds it.
            if (!AssemblySource.Instance.Contains(viewAssembly))
            {
                AssemblySource.Instance.Add(viewAssembly);
            }
        }
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            base.OnStartup(sender, e);
            // The base OnStartup in BootstrapperBase is empty, so this call is what shows the
            // first window.
            DisplayRootViewFor(typeof(ShellViewModel));
        }

        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleException(e.Exception, "未知异常");
        }

        private void HandleException(Exception exception, string title = null)
        {
            try
            {
                // Without a main window the report dialog has no owner, so the raw exception text
                // goes to a message box instead.
                if (App.Current.MainWindow == null)
                {
                    MessageBox.Show(exception.ToString());
                }
                else
                {
                    ErrorReportView window = new ErrorReportView(App.Current.MainWindow, exception.ToString());
                    window.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // If building or showing the report window throws, both the new exception and the
                // original one are shown together so neither is lost.
                MessageBox.Show(ex.ToString() + Environment.NewLine + exception.ToString());
            }
        }
    }
}
