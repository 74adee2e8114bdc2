/*
 * Registers the supplier module's repository and view models with an Autofac container, then adds
 * this assembly to Caliburn.Micro's assembly source so its views can be found by convention. Load
 * runs the base registrations first, then maps each concrete type to a lifetime. The repository,
 * both list managers and the container manager are shared single instances. The detail, selection
 * and setting view models are built fresh on every resolve. The assembly is added last, guarded
 * against a duplicate entry.
 */
using System.Reflection;
using Quabevo.Module.Interface.Supplier;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Supplier.Repositories;
using Quabevo.Module.Supplier.ViewModels;
using Autofac;
using Autofac.Core;
using Autofac.Features.Scanning;
using Quabevo.Core.ViewModelComponent.Components;
using Caliburn.Micro;

namespace Quabevo.Module.Supplier
{
    public class SupplierComponentModule : BaseComponentModule, ISupplierComponentModule
    {
        protected override void Load( ContainerBuilder builder )
        {
            // Base registrations go in before this module's own, so they come from
            // BaseComponentModule.
            base.Load( builder );

            // SingleInstance gives every consumer the same repository object for the container's
            // lifetime.
            builder.RegisterType<SupplierRepository>().As<ISupplierRepository>().SingleInstance();

            builder.RegisterType<SupplierDetailViewModel>().As<ISupplierDetailViewModel>().InstancePerDependency();
            builder.RegisterType<ReadSupplierDetailViewModel>().As<IReadSupplierDetailViewModel>().InstancePerDependency();
            builder.RegisterType<OnlyReadSupplierDetailViewModel>().As<IOnlyReadSupplierDetailViewModel>().InstancePerDependency();

            builder.RegisterType<SupplierGroupDetailViewModel>().As<ISupplierGroupDetailViewModel>().InstancePerDependency();

            // As singletons, these list managers keep their state between resolves, unlike the
            // per-dependency detail view models.
            builder.RegisterType<NormalSupplierListManagerViewModel>().As<INormalSupplierListManagerViewModel>().SingleInstance();
            builder.RegisterType<RecycleSupplierListManagerViewModel>().As<IRecycleSupplierListManagerViewModel>().SingleInstance();

            builder.RegisterType<ContainerSupplierManagerViewModel>().As<IContainerSupplierManagerViewModel>().SingleInstance();

            // AsImplementedInterfaces exposes each of these types under every interface it
            // implements, not just one named interface.
            builder.RegisterType<SupplierInfoSelectionListManagerViewModel>().AsImplementedInterfaces().InstancePerDependency();
            builder.RegisterType<SupplierInfoMultiSelectionListManagerViewModel>().AsImplementedInterfaces().InstancePerDependency();
            builder.RegisterType<ContacterSelectionListManagerViewModel>().AsImplementedInterfaces().InstancePerDependency();

            builder.RegisterType<ContacterSettingViewModel>().As<IContacterSettingViewModel>().InstancePerDependency();

            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            // The Contains check stops the assembly being listed twice if Load runs more than
            // once.
            if (!AssemblySource.Instance.Contains(currentAssembly))
                AssemblySource.Instance.Add(currentAssembly);
        }
    }
}
