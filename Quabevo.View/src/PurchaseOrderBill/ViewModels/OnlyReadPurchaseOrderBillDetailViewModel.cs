/*
 * Purchase order detail view model for viewing only. It passes its seven services unchanged to
 * ReadPurchaseOrderBillDetailViewModel and takes all of its behaviour from that base class, except
 * for one override that decides whether the order counts as having detail content.
 */
namespace Quabevo.View.PurchaseOrder.ViewModels
{
    using System.Linq;

    using Quabevo.Core.WPF.Common;
    using Quabevo.Core.ViewModelComponent;
    using Quabevo.Data.Entity;
    using Quabevo.Data.Service;
    using Quabevo.View.PurchaseOrder.ViewModels;
    using Quabevo.View.Interface.PurchaseOrderBill;
    using Quabevo.Core.WPF.Infrastructure;
    using Quabevo.Core.WPF.Infrastructure.Controls;
    using Quabevo.Core.WPF.Common.Extensions;

    /// <summary>
    /// 仅查看采购订单
    /// </summary>
    internal class OnlyReadPurchaseOrderBillDetailViewModel : ReadPurchaseOrderBillDetailViewModel, IOnlyReadPurchaseOrderBillDetailViewModel
    {
        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="sysAdminParamService"></param>
        /// <param name="_commonParamService"></param>
        /// <param name="_ProdInfoService"></param>
        /// <param name="_supplierInfoService"></param>
        /// <param name="customOutPutService"></param>
        /// <param name="purchaseRequisitionService"></param>
        public OnlyReadPurchaseOrderBillDetailViewModel(IPurchaseOrderService repository,
            ISysAdminParamService sysAdminParamService,
            ICommonParamService _commonParamService,
            IProdInfoService _ProdInfoService,
            ISupplierInfoService _supplierInfoService,
            ICustomOutPutService customOutPutService,
            IPurchaseRequisitionService purchaseRequisitionService)
            : base(repository, sysAdminParamService, _commonParamService, _ProdInfoService, _supplierInfoService, customOutPutService,purchaseRequisitionService)
        {
        }

        /// <summary>
        /// True when CurrentInfo reports detail info, or when any custom property row has at least
        /// one non-empty value. string.Format writes null arguments as empty text, so a row whose
        /// five values are all null or empty joins to "" and does not count. Example: PropValue3 =
        /// "red" with the rest null gives "red", so the result is true.
        /// </summary>
        protected override bool IsDetailInfoHasValue()
        {
            return CurrentInfo.HasDetailInfo || OrderBillCustomPropInfos.Any(x => string.Format("{0}{1}{2}{3}{4}",
                                                             x.PropValue1, x.PropValue2, x.PropValue3, x.PropValue4,
                                                             x.PropValue5) != string.Empty);
        }
        #endregion
    }
}
