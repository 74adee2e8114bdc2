using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.PurchaseOrderBill;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 采购订单编辑
    /// New, copy and modify of a purchase order; the read, part-read and only-read screens derive
    /// from it. Saving goes through the purchase order service, which is also CurBillService.
    /// </summary>
    public class PurchaseOrderBillDetailViewModel : BillDetailViewModelWithProd<PurchaseOrderBillInfo, ProdInfoOfPurchaseOrder>, IPurchaseOrderBillDetailViewModel
    {
        protected IPurchaseOrderService _purchaseOrderService;
        protected IProdInfoService ProdInfoService;
        protected IPurchaseRequisitionService _purchaseRequisitionService;

        /// <summary>
        /// The read screen is built without arguments; the services then come from ClassFactory.
        /// </summary>
        public PurchaseOrderBillDetailViewModel()
            : this(ClassFactory.GetInstance<IPurchaseOrderService>(),
                ClassFactory.GetInstance<ISysAdminParamService>(),
                ClassFactory.GetInstance<ICommonParamService>(),
                ClassFactory.GetInstance<IProdInfoService>(),
                ClassFactory.GetInstance<ISupplierInfoService>(),
                ClassFactory.GetInstance<IPurchaseRequisitionService>())
        {
        }

        public PurchaseOrderBillDetailViewModel(IPurchaseOrderService purchaseOrderService,
            ISysAdminParamService sysAdminParamService,
            ICommonParamService commonParamService,
            IProdInfoService prodInfoService,
            ISupplierInfoService supplierInfoService,
            IPurchaseRequisitionService purchaseRequisitionService)
        {
            _purchaseOrderService = purchaseOrderService;
            CurBillService = purchaseOrderService;
            SysAdminParamService = sysAdminParamService;
            CommonParamService = commonParamService;
            ProdInfoService = prodInfoService;
            SupplierInfoService = supplierInfoService;
            _purchaseRequisitionService = purchaseRequisitionService;
            _newDiaplayName = "新建订购单";
            _modifyDiaplayName = "修改订购单";
            _readDiaplayName = "查看订购单详情";
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerPurchaseOrderBillManagerViewModel>(); }
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { return new ProdInfoOfPurchaseOrder(); }
        }

        /// <summary>
        /// The order's custom columns, whose values the read screens show.
        /// </summary>
        public IList<CustomPropInfo> OrderBillCustomPropInfos
        {
            get { return ClassFactory.GetInstance<ICustomPropService>().GetList(CustomPropType.OrderBillCustomPropInfo); }
        }

        /// <summary>
        /// A blank order with one empty row, or a copy of the order handed in as _anotherInfo.
        /// </summary>
        public override void LoadNewInfo()
        {
            var sourceInfo = _anotherInfo as PurchaseOrderBillInfo;
            if (sourceInfo == null)
            {
                CurrentInfo = PurchaseOrderBillInfo.New();
                _currentInfo.AddProdInfo(new ProdInfoOfPurchaseOrder());
            }
            else
            {
                CurrentInfo = PurchaseOrderBillInfo.Copy(sourceInfo);
            }
            base.LoadNewInfo();
        }

        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            if (param == null)
            {
                return;
            }
            switch (paramType)
            {
                case CommonParamType.DeliveryMode:
                    _currentInfo.DeliveryMode = param.ParamName;
                    break;
                case CommonParamType.InvoiceType:
                    _currentInfo.InvoiceType = param.ParamName;
                    break;
                case CommonParamType.PaymentMode:
                    _currentInfo.PaymentMode = param.ParamName;
                    break;
                case CommonParamType.PaymentConvention:
                    _currentInfo.PaymentConvention = param.ParamName;
                    break;
            }
        }

        protected override void SumAggregateAmount()
        {
            // Each line is rounded to 2 places before summing, so the total matches the shown lines.
            _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => decimal.Round(x.Amount, 2, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Reloads the project list after the project name on the bill was changed elsewhere.
        /// </summary>
        public void InitProjectInfo(string projectName)
        {
            InitProjectInfo();
        }

        /// <summary>
        /// Takes OurIsMr from our company info, when that record has a name.
        /// </summary>
        public void SetSex(PurchaseOrderBillInfo currentInfo)
        {
            var ourInfo = ClassFactory.GetInstance<IOurInfoService>().GetOurInfo();
            if (ourInfo != null && ourInfo.OurName.IsNotNullOrEmpty())
            {
                currentInfo.OurIsMr = ourInfo.OurIsMr;
            }
        }

        /// <summary>
        /// Clears the order's ignore-reminder flag once its deadline is not passed or every product
        /// is delivered; the order is saved only when the flag changes.
        /// </summary>
        public void SetIgnoreOff(object info)
        {
            var tempInfo = info as PurchaseOrderBillInfo;
            if (tempInfo == null || !tempInfo.IsIgnoreRemind)
            {
                return;
            }
            var days = tempInfo.DeliveryDeadlineDate.HasValue ? (int)(tempInfo.DeliveryDeadlineDate.Value - DateTime.Now).TotalDays : 0;
            if (days >= 0 || tempInfo.ProdStatus == "全部交付")
            {
                tempInfo.IsIgnoreRemind = false;
                _purchaseOrderService.SaveWithoutProds(tempInfo);
            }
        }
    }
}
