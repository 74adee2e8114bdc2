/*
 * Registers the report module's repositories, report builder and view models with the Autofac
 * container, then adds this assembly to Caliburn.Micro's AssemblySource so views for these view
 * models can be located. The class is exported through MEF as IReportComponentModule.
 */
namespace Quabevo.Module.Report
{
    using System.ComponentModel.Composition;
    using System.Reflection;

    using Quabevo.Core.ViewModelComponent.Components;
    using Quabevo.Module.Interface.Report;
    using Quabevo.Module.Interface.Report.Repositories;
    using Quabevo.Module.Interface.Report.Repositories.Report;
    using Quabevo.Module.Interface.Report.ViewModels;
    using Quabevo.Module.Report.Repositories;
    using Quabevo.Module.Report.Repositories.Report;
    using Quabevo.Module.Report.Specific;
    using Quabevo.Module.Report.ViewModels;

    using Autofac;
    using Caliburn.Micro;

    [Export(typeof(IReportComponentModule))]
    public class ReportComponentModule : BaseComponentModule, IReportComponentModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            // Repositories are InstancePerDependency, so every resolve gets a new instance.
            builder.RegisterType<ReportRepository>().As<IReportRepository>().InstancePerDependency();
            builder.RegisterType<ReportRecordRepository>().As<IReportRecordRepository>().InstancePerDependency();
            // One ReportBuilder is shared by every resolve.
            builder.RegisterType<ReportBuilder>().As<IReportBuilder>().SingleInstance();
            // The manager view models are single instances, so LoadReport's ShowContainer and
            // ShotCutReportDownload calls reach the same shared objects.
            builder.RegisterType<ContainerReportManagerViewModel>().As<IContainerReportManagerViewModel>().SingleInstance();
            builder.RegisterType<HomeReportManagerViewModel>().As<IHomeReportManagerViewModel>().SingleInstance();
            builder.RegisterType<DownLoadingProgressViewModel>().As<IDownLoadingProgressViewModel>().InstancePerDependency();
            builder.RegisterType<SendCustomReportViewModel>().As<ISendCustomReportViewModel>().InstancePerDependency();
            var temp = Assembly.GetExecutingAssembly();
            // The Contains check keeps the assembly from being added twice if Load runs more than
            // once.
            if (!AssemblySource.Instance.Contains(temp))
            {
                AssemblySource.Instance.Add(temp);
            }
        }
    }
}
