/*
 * Registers the shell's view-model interfaces with Autofac, each mapped to a concrete type and
 * lifetime.
 */
using Quabevo.Core.ViewModelComponent.Components;
using Quabevo.Shell.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Shell.ViewModels;
using Autofac;

namespace Quabevo.Shell.ComponentModules
{
    internal class ShellComponentModule : BaseComponentModule, IShellComponentModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Base registrations run first, so a later registration here for the same interface
            // would win by default.
            base.Load(builder);
            // One shell view model is shared container-wide; the three below are created anew on
            // every resolve.
            builder.RegisterType<ShellViewModel>().As<IShellViewModel>().SingleInstance();
            builder.RegisterType<ErrorReportViewModel>().As<IErrorReportViewModel>().InstancePerDependency();
            builder.RegisterType<ApplicationSettingViewModel>().As<IApplicationSettingViewModel>().InstancePerDependency();
            builder.RegisterType<NewbieGuideViewModel>().As<INewbieGuideViewModel>().InstancePerDependency();
        }
    }
}
