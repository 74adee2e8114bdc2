/*
 * Registers the inquiry-bill repository and view models in an Autofac container and makes this
 * assembly known to Caliburn.Micro. Load runs the base module's registrations first and then maps
 * each implementation to its interface. The repository and the container and list manager view
 * models are singletons shared by every resolver. Each detail, selection, comparison and
 * send-record view model is created new on every resolve. Last, the executing assembly is added to
 * AssemblySource, where Caliburn.Micro looks for views by convention.
 */
namespace Quabevo.Module.InquireBill
{
    using System.Reflection;
    using Quabevo.Core.ViewModelComponent.Components;
    using Quabevo.Module.InquireBill.Repositories;
    using Quabevo.Module.InquireBill.ViewModels;
    using Quabevo.Module.Interface.InquireBill;
    using Quabevo.Module.Interface.InquireBill.Repositories;
    using Quabevo.Module.Interface.InquireBill.ViewModels;
    using Autofac;
    using Caliburn.Micro;

    /// <summary>
    /// 询价单模块
    /// </summary>
    public class InquireBillComponentModule : BaseComponentModule, IInquireBillComponentModule
    {
        /// <summary>
        /// Adds registrations to the container via the <paramref name="builder"/>.
        /// </summary>
        /// <param name="builder">The builder through which components can be registered.</param>
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // A single repository instance is shared, so every view model resolved from this
            // container works against the same repository object.
            builder.RegisterType<InquireBillRepository>().As<IInquireBillRepository>().SingleInstance();

            builder.RegisterType<ContainerInquireBillManagerViewModel>().As<IContainerInquireBillManagerViewModel>().SingleInstance();
            builder.RegisterType<InquireBillListManagerViewModel>().As<IInquireBillListManagerViewModel>().SingleInstance();
            // Detail and dialog view models are per-dependency, so each opened detail gets its own
            // state instead of sharing one instance.
            builder.RegisterType<InquireBillDetailViewModel>().As<IInquireBillDetailViewModel>().InstancePerDependency();
            builder.RegisterType<InquireBillPublishQuabevoDetailViewModel>().As<IInquireBillPublishQuabevoDetailViewModel>().InstancePerDependency();
            builder.RegisterType<InquireBillSplitDetailViewModel>().As<IInquireBillSplitDetailViewModel>().InstancePerDependency();
            builder.RegisterType<ReadInquireBillDetailViewModel>().As<IReadInquireBillDetailViewModel>().InstancePerDependency();
            builder.RegisterType<OnlyReadInquireBillDetailViewModel>().As<IOnlyReadInquireBillDetailViewModel>().InstancePerDependency();
            builder.RegisterType<InquireBillSelectionListManagerViewModel>().As<IInquireBillSelectionListManagerViewModel>().InstancePerDependency();
            builder.RegisterType<CompareQuotaionViewModel>().As<ICompareQuotaionViewModel>().InstancePerDependency();
            builder.RegisterType<SendSupplierRecordViewModel>().As<ISendSupplierRecordViewModel>().InstancePerDependency();

            var asm = Assembly.GetExecutingAssembly();
            // The Contains check keeps the assembly from being added twice if Load runs again.
            if (!AssemblySource.Instance.Contains(asm))
            {
                AssemblySource.Instance.Add(asm);
            }
        }
    }
}
