/*
 * Registers the purchase-order module's repository and view models with an Autofac container, then
 * makes the module's assembly visible to Caliburn.Micro. The lifetime chosen for each type sets
 * what callers share. SingleInstance types, such as the repository, the list managers, the preview
 * list and the Excel import filter dialog, are one object per container, so their state persists
 * across resolves. InstancePerDependency types, such as the detail views, the selection lists, the
 * send-status view and the confirm-email view, are built fresh on every resolve.
 */
using Quabevo.Core.Container;
using Quabevo.Module.PurchaseOrder.Repositories;
using Quabevo.Core.ViewModelComponent.Components;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Interface.PurchaseOrder;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.PurchaseOrder.ViewModels;
using Quabevo.Module.PurchaseOrder.ViewModels.ControlViews;
using Autofac;
using Caliburn.Micro;


namespace Quabevo.Module.PurchaseOrder
{
    /// <summary>
    /// 采购订单组件模块
    /// </summary>
    public class PurchaseOrderBillComponentModule : BaseComponentModule, IPurchaseOrderBillComponentModule
    {
        /// <summary>
        /// Autofac calls this when the module is registered. Every registration must be made here,
        /// before the container is built.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // Runs the base module's registrations first, so anything it adds is in place before
            // this module's own types.
            base.Load(builder);

            #region Repository

            // A single repository instance is shared by every view model that depends on
            // IPurchaseOrderBillRepository.
            builder.RegisterType<PurchaseOrderBillRepository>()
                .As<IPurchaseOrderBillRepository>()
                .SingleInstance();

            #endregion Repository

            #region ViewModel

            //PurchaseOrderBillListManagerView
            builder.RegisterType<PurchaseOrderBillListManagerViewModel>()
                .As<IPurchaseOrderBillListManagerViewModel>()
                .SingleInstance();

            //ContainerPurchaseOrderBillManageView
            builder.RegisterType<ContainerPurchaseOrderBillManagerViewModel>()
                .As<IContainerPurchaseOrderBillManagerViewModel>()
                .SingleInstance();

            //PurchaseOrderBillDetailView
            builder.RegisterType<PurchaseOrderBillDetailViewModel>()
                .As<IPurchaseOrderBillDetailViewModel>()
                .InstancePerDependency();

            //ReadPurchaseOrderBillDetailView
            builder.RegisterType<ReadPurchaseOrderBillDetailViewModel>()
                .As<IReadPurchaseOrderBillDetailViewModel>()
                .InstancePerDependency();

            //OnlyReadPurchaseOrderBillDetailView
            builder.RegisterType<OnlyReadPurchaseOrderBillDetailViewModel>()
                .As<IOnlyReadPurchaseOrderBillDetailViewModel>()
                .InstancePerDependency();

            //PurchaseOrderBillSelectionListManagerView
            builder.RegisterType<PurchaseOrderBillSelectionListManagerViewModel>()
                .As<IPurchaseOrderBillSelectionListManagerViewModel>()
                .InstancePerDependency();

            //SendOrderStatusView
            builder.RegisterType<SendOrderStatusViewModel>()
                .As<ISendOrderStatusViewModel>()
                .InstancePerDependency();

            //PreviewPurchaseOrderBillListView
            builder.RegisterType<PreviewPurchaseOrderBillListViewModel>()
                .As<IPreviewPurchaseOrderBillListViewModel>()
                .SingleInstance();

            //ImportPurchaseOrderListExcelFilterDialogView
            builder.RegisterType<ImportPurchaseOrderListExcelFilterDialogViewModel>()
                .As<IImportPurchaseOrderListExcelFilterDialogViewModel>()
                .SingleInstance();

            //PurchaseOrderBillSelectionListManagerWithPaymentStateView
            builder.RegisterType<PurchaseOrderBillSelectionListManagerWithPaymentStateViewModel>()
                .As<IPurchaseOrderBillSelectionListManagerWithPaymentStateViewModel>()
                .InstancePerDependency();
            
            //纯粹的采购订单选择
            //PurchaseOrderBillMultiSelectionListManagerView
            builder.RegisterType<PurchaseOrderBillMultiSelectionListManagerViewModel>()
                .As<IPurchaseOrderBillMultiSelectionListManagerViewModel>()
                .InstancePerDependency();

            //确认邮件
            builder.RegisterType<ConfirmEmailViewModel>()
                .As<IConfirmEmailViewModel>()
                .InstancePerDependency();


            #endregion ViewModel

            //将本模块的程序集加入到程序集的资源池里面去
            var asm = System.Reflection.Assembly.GetExecutingAssembly();
            // Caliburn.Micro searches AssemblySource.Instance to find views for view models by
            // naming convention. The Contains check stops the same assembly from being added twice
            // if Load runs again.
            if (!AssemblySource.Instance.Contains(asm))
            {
                AssemblySource.Instance.Add(asm);
            }
        }
    }
}
