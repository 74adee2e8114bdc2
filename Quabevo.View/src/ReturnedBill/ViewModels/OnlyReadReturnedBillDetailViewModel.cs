using Quabevo.Core.Container;
using Quabevo.Data.Service;
using Quabevo.View.Interface.ReturnedBill;

namespace Quabevo.View.ReturnedBill.ViewModels
{
    /// <summary>
    /// 只读退货单从表的Detail窗体的ViewModel
    /// </summary>
    internal class OnlyReadReturnedBillDetailViewModel : ReadReturnedBillDetailViewModel, IOnlyReadReturnedBillDetailViewModel
    {
        #region 公开

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="returnedBillInfoService">退货单服务</param>
        /// <param name="supplierInfoService">供应商服务</param>
        /// <param name="commonParamService">公共服务</param>
        public OnlyReadReturnedBillDetailViewModel(
            IReturnedBillInfoService returnedBillInfoService,
            ISupplierInfoService supplierInfoService,
            ICommonParamService commonParamService)
            : base(returnedBillInfoService, supplierInfoService, commonParamService)
        {
        }
        #endregion
    }
}
