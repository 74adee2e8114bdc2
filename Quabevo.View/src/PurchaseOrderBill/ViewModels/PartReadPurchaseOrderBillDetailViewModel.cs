/*
 * Defines a detail view model for purchase order bills that adds no members of its own and is
 * exposed through IPartReadPurchaseOrderBillDetailViewModel.
 */
using Quabevo.View.Interface;
using Quabevo.Data.Service;
using Quabevo.Data.Entity;
using System.Windows;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.PurchaseOrder.ViewModels;
using Quabevo.Data.Service.Interface;
namespace Quabevo.View.PurchaseOrderBill.ViewModels
{
    public class PartReadPurchaseOrderBillDetailViewModel : PurchaseOrderBillDetailViewModel, IPartReadPurchaseOrderBillDetailViewModel
    {
        /// <summary>
        /// The six services go to PurchaseOrderBillDetailViewModel unchanged and in the same order,
        /// so every behaviour comes from that base.
        /// </summary>
        public PartReadPurchaseOrderBillDetailViewModel
            (
            IPurchaseOrderService _purchaseOrderService,
            ISysAdminParamService sysAdminParamService,
            ICommonParamService _commonParamService,
            IProdInfoService _ProdInfoService,
            ISupplierInfoService _supplierInfoService,
            IPurchaseRequisitionService purchaseRequisitionService
            )
            : base(_purchaseOrderService, sysAdminParamService, _commonParamService,_ProdInfoService,_supplierInfoService,purchaseRequisitionService)
        {
        }
    }
}
