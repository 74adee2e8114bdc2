/*
 * Registers the purchase requisition repository and view models with an Autofac container builder.
 * It then adds the executing assembly to Caliburn.Micro's AssemblySource so the views in this
 * assembly can be found for these view models. The repository and the list and container managers
 * are single shared instances. The detail and selection view models are created anew on each
 * resolve.
 */
namespace Quabevo.Module.PurchaseRequisition
{
    using System.Reflection;
    using Quabevo.Module.Interface.PurchaseRequisition;
    using Quabevo.Module.Interface.PurchaseRequisition.Repositories;
    using Quabevo.Module.Interface.PurchaseRequisition.ViewModels;
    using Quabevo.Module.PurchaseRequisition.Repositories;
    using Quabevo.Module.PurchaseRequisition.ViewModels;
    using Autofac;
    using Caliburn.Micro;
    using Quabevo.Core.ViewModelComponent.Components;

    /// <summary>
    /// 请购单组件模块
    /// </summary>
    public class PurchaseRequisitionBillComponentModule : BaseComponentModule, IPurchaseRequisitionBillComponentModule
    {
        /// <summary>
        /// 注入时负责初始化组件信息
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // The base component registrations are added before this module's own registrations.
            base.Load(builder);

            #region Repositories

            // A single repository instance is shared by every component that resolves
            // IPurchaseRequisitionBillRepository.
            builder.RegisterType<PurchaseRequisitionBillRepository>().As<IPurchaseRequisitionBillRepository>()
               .SingleInstance();

            #endregion Repositories

            #region 注入ViewModels

            builder.RegisterType<PurchaseRequisitionBillListManagerViewModel>().As<IPurchaseRequisitionBillListManagerViewModel>()
                .SingleInstance();

            builder.RegisterType<ContainerPurchaseRequisitionBillManagerViewModel>().As<IContainerPurchaseRequisitionBillManagerViewModel>()
                   .SingleInstance();

            // Each resolve returns a new instance, so two open detail views never share one view
            // model's state.
            builder.RegisterType<PurchaseRequisitionBillDetailViewModel>().As<IPurchaseRequisitionBillDetailViewModel>()
                .InstancePerDependency();

            builder.RegisterType<ReadPurchaseRequisitionBillDetailViewModel>().As<IReadPurchaseRequisitionBillDetailViewModel>()
                .InstancePerDependency();

            builder.RegisterType<OnlyReadPurchaseRequisitionBillDetailViewModel>().As<IOnlyReadPurchaseRequisitionBillDetailViewModel>()
                   .InstancePerDependency();

            builder.RegisterType<PurchaseRequisitionBillSelectionListManagerViewModel>()
                .As<IPurchaseRequisitionBillSelectionListManagerViewModel>()
                .InstancePerDependency();

            #endregion 注入ViewModels

            var curAssembly = Assembly.GetExecutingAssembly();
            // The Contains check keeps the assembly from being added twice if Load runs more than
            // once.
            if (!AssemblySource.Instance.Contains(curAssembly))
            {
                AssemblySource.Instance.Add(curAssembly);
            }
        }
    }
}
