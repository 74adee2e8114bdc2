/*
 * The full requisition detail view model, started in read-only mode and exposed through
 * IPartReadPurchaseRequisitionBillDetailViewModel.
 * ReadPurchaseRequisitionBillDetailViewModel.Modify opens this type in Modify mode for any bill
 * whose status is not "未订购".
 */
using Quabevo.View.Interface.PurchaseRequisitionBill;

namespace Quabevo.View.PurchaseRequisitionBill.ViewModels
{
    public class PartReadPurchaseRequisitionBillDetailViewModel : PurchaseRequisitionBillDetailViewModel, IPartReadPurchaseRequisitionBillDetailViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="purchaseRequisitionService">采购申请业务类</param>
        /// <param name="sysAdminParamService">行政参数业务类</param>
        /// <param name="commonParamService">公共参数业务类</param>
        public PartReadPurchaseRequisitionBillDetailViewModel(Data.Service.IPurchaseRequisitionService purchaseRequisitionService,
                                                   Data.Service.ISysAdminParamService sysAdminParamService, Data.Service.ICommonParamService commonParamService, Data.Service.IProdInfoService prodInfoService, Data.Service.IOutWarehouseBillInfoService outWarehouseBillInfoService, Data.Service.IPurchaseOrderService purchaseOrderService)
            : base(purchaseRequisitionService, sysAdminParamService, commonParamService, prodInfoService, outWarehouseBillInfoService,purchaseOrderService)
        {
            // Assigned after the base constructor has run, so this value replaces any mode the
            // base set during construction.
            DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly;
        }
    }
}
