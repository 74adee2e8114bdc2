/*
 * Registers the receiver bill module's services with Autofac and makes its assembly known to
 * Caliburn.Micro. The repository, the list manager and the container manager are single instances
 * shared by every resolver. Each detail, read-only detail and selection view model is built fresh
 * on each resolution, so dialogs opened one after another do not share state.
 */
using Autofac;
using Quabevo.Core.ViewModelComponent.Components;
using Autofac.Core;
using Quabevo.Module.Interface.ReceiverInfo;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.ReceiverInfo.ViewModels;
using System.Reflection;
using Caliburn.Micro;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;
using Quabevo.Module.ReceiverInfo.Repositories;

namespace Quabevo.Module.ReceiverInfo
{
    public class ReceiverBillComponentModule : BaseComponentModule, IReceiverBillComponentModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<ReceiverBillRepository>().As<IReceiverBillRepository>().SingleInstance();

            builder.RegisterType<ReceiverBillListManagerViewModel>().As<IReceiverBillListManagerViewModel>().SingleInstance();
            builder.RegisterType<ContainerReceiverBillManagerViewModel>().As<IContainerReceiverBillManagerViewModel>().SingleInstance();
            builder.RegisterType<ReceiverBillDetailViewModel>().As<IReceiverBillDetailViewModel>().InstancePerDependency();
            builder.RegisterType<ReadReceiverBillDetailViewModel>().As<IReadReceiverBillDetailViewModel>().InstancePerDependency();
            builder.RegisterType<OnlyReadReceiverBillDetailViewModel>().As<IOnlyReadReceiverBillDetailViewModel>().InstancePerDependency();
            builder.RegisterType<ReceiverBillSelectionListManagerViewModel>().As<IReceiverBillSelectionListManagerViewModel>().InstancePerDependency();

            Assembly current = Assembly.GetExecutingAssembly();
            // The Contains check keeps the assembly from being added twice if Load runs more than
            // once. Caliburn.Micro searches AssemblySource when it locates views for view models.
            if (!AssemblySource.Instance.Contains(current))
                AssemblySource.Instance.Add(current);
        }
    }
}
