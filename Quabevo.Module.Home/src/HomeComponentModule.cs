/*
 * Registers the home module's view models and repositories with the Autofac builder and adds this
 * assembly to Caliburn.Micro's AssemblySource so its views can be located. The home, container,
 * login and schedule-list view models and both repositories are single shared instances. The
 * message center list and the schedule and evaluation detail view models are created anew on every
 * resolve.
 */
using System.Reflection;
using Quabevo.Core.ViewModelComponent.Components;
using Quabevo.Domain.Infrastructure;
using Quabevo.Module.Interface.Home;
using Quabevo.Module.Interface.Home.Repositories;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Module.Interface.Home.Views;
using Quabevo.Module.Home.Repositories;
using Quabevo.Module.Home.ViewModels;
using Quabevo.Module.Home.ViewModels.ScheduleManage;
using Quabevo.Module.Home.Views;
using Autofac;

using Caliburn.Micro;

namespace Quabevo.Module.Home
{
    public class HomeComponentModule : BaseComponentModule, IHomeComponentModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Base registrations are added before the module's own; for any service registered
            // twice, Autofac resolves the later registration.
            base.Load(builder);

            //ViewModel
            builder.RegisterType<HomeViewModel>().As<IHomeViewModel>().SingleInstance();
            builder.RegisterType<ContainerHomeManagerViewModel>().As<IContainerHomeManagerViewModel>().SingleInstance();
            builder.RegisterType<MessageCenterListManagerViewModel>().As<IMessageCenterListManagerViewModel>().InstancePerDependency();
            builder.RegisterType<LoginViewModel>().As<ILoginViewModel>().SingleInstance();
            builder.RegisterType<ScheduleListManagerViewModel>().As<IScheduleListManagerViewModel>().SingleInstance();
            builder.RegisterType<ScheduleDetailViewModel>().As<IScheduleDetailViewModel>().InstancePerDependency();
            builder.RegisterType<ScheduleRepository>().As<IScheduleRepository>().SingleInstance();
            builder.RegisterType<EvaluationDetailViewModel>().As<IEvaluationDetailViewModel>().InstancePerDependency();
            builder.RegisterType<EvaluationRepository>().As<IEvaluationRepository>().SingleInstance();


            var executingAssembly = Assembly.GetExecutingAssembly();
            // The Contains check keeps the assembly from being added twice if Load runs more than
            // once.
            if (!AssemblySource.Instance.Contains(executingAssembly))
            {
                AssemblySource.Instance.Add(executingAssembly);
            }


        }
    }
}
