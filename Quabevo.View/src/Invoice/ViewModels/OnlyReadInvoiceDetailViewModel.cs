using Quabevo.Core.ViewModelComponent.ViewModels;
using Caliburn.Micro;
using Data = Quabevo.Data.Entity;
using Quabevo.Data.Entity;
using System.Windows;
namespace Quabevo.View.Invoice.ViewModels
{
    /// <summary>
    /// 仅只读发票详情ViewModel
    /// </summary>
    class OnlyReadInvoiceDetailViewModel : ReadInvoiceDetailViewModel, Interface.Invoice.IOnlyReadInvoiceDetailViewModel
    {
        #region 构造函数
        /// <summary>
        /// 仅只读发票详情ViewModel 构造函数
        /// </summary>
        /// <param name="_invoiceService">Data.Service.Interface.IInvoiceService接口实例</param>
        public OnlyReadInvoiceDetailViewModel(
            Quabevo.Data.Service.Interface.IInvoiceService _invoiceService,
            Quabevo.Data.Service.IPurchaseOrderService _purchaseOrderService,
            Quabevo.Data.Service.IPaymentrecordInfoService _paymentrecordInfoService,
            Quabevo.Data.Service.ICommonParamService _commonParamService)
            : base(_invoiceService, _purchaseOrderService, _paymentrecordInfoService, _commonParamService)
        {
        }
        #endregion
    }
}
