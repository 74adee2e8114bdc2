/*
 * Registers the read-only requisition detail view under its own interface,
 * IOnlyReadPurchaseRequisitionBillDetailViewModel. It adds no behaviour of its own: the six
 * services go straight to the base.
 */
using Quabevo.Data.Service;
using Quabevo.View.Interface.PurchaseRequisitionBill;

namespace Quabevo.View.PurchaseRequisitionBill.ViewModels
{
    /// <summary>
    /// The mode, header image, activation refresh and the Modify, Copy, Order and Inquire actions
    /// all come from ReadPurchaseRequisitionBillDetailViewModel unchanged.
    /// </summary>
    internal class OnlyReadPurchaseRequisitionBillDetailViewModel : ReadPurchaseRequisitionBillDetailViewModel, IOnlyReadPurchaseRequisitionBillDetailViewModel
    {
        #region 构造函数


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="purchaseRequisitionService">采购申请业务类</param>
        /// <param name="sysAdminParamService">行政参数业务类</param>
        /// <param name="commonParamService">公共参数业务类</param>
        public OnlyReadPurchaseRequisitionBillDetailViewModel(IPurchaseRequisitionService purchaseRequisitionService,
                                                   ISysAdminParamService sysAdminParamService, ICommonParamService commonParamService, IProdInfoService prodInfoService, IOutWarehouseBillInfoService outWarehouseBillInfoService, IPurchaseOrderService purchaseOrderService)
            : base(purchaseRequisitionService, sysAdminParamService, commonParamService,prodInfoService,outWarehouseBillInfoService,purchaseOrderService)
        {

        }
        #endregion
    }
}
