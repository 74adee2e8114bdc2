using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Interface.PurchaseRequisitionBill;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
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
        /// A blank order with one empty row, or an order made from the bill handed in as
        /// _anotherInfo: an order (copy, or one made from a contract), a requisition, a quote, a
        /// sale order, a contract or an online quotation.
        /// </summary>
        public override void LoadNewInfo()
        {
            if (_anotherInfo is PurchaseOrderBillInfo)
            {
                CurrentInfo = PurchaseOrderBillInfo.Copy((PurchaseOrderBillInfo)_anotherInfo);
            }
            else if (_anotherInfo is PurchaseRequisitionBillInfo)
            {
                CurrentInfo = PurchaseOrderBillInfo.Copy((PurchaseRequisitionBillInfo)_anotherInfo);
            }
            else if (_anotherInfo is QuoteBillInfo)
            {
                CurrentInfo = PurchaseOrderBillInfo.Copy((QuoteBillInfo)_anotherInfo);
            }
            else if (_anotherInfo is SaleOrderBillInfo)
            {
                CurrentInfo = PurchaseOrderBillInfo.Copy((SaleOrderBillInfo)_anotherInfo);
            }
            else if (_anotherInfo is ContractInfo)
            {
                CurrentInfo = PurchaseOrderBillInfo.Copy((ContractInfo)_anotherInfo);
            }
            else if (_anotherInfo is Data.Entity.InquiryAndQuotation.QuotationInfo)
            {
                CurrentInfo = PurchaseOrderBillInfo.Copy((Data.Entity.InquiryAndQuotation.QuotationInfo)_anotherInfo);
            }
            else
            {
                CurrentInfo = PurchaseOrderBillInfo.New();
                _currentInfo.AddProdInfo(new ProdInfoOfPurchaseOrder());
            }
            base.LoadNewInfo();
            LoadWillNew();
        }

        /// <summary>
        /// The server's defaults for a new order: our contact and remarks, where the order has none.
        /// </summary>
        private void LoadWillNew()
        {
            this.QuabevoRequest(
                () => QuabevoPurchaseOrderRequestInfo.WillNew(),
                x => x.SaftyInvoke<QuabevoPurchaseOrderWillNewResponse>(quabevoResponse =>
                {
                    if (quabevoResponse.Info != null)
                    {
                        if (string.IsNullOrEmpty(_currentInfo.OurContacterName))
                        {
                            _currentInfo.OurContacterName = quabevoResponse.Info.OurContacterName;
                        }
                        if (string.IsNullOrEmpty(_currentInfo.Remarks))
                        {
                            _currentInfo.Remarks = quabevoResponse.Info.Remarks;
                        }
                    }
                }));
        }

        /// <summary>
        /// Replaces the list's row with the order's full detail (lines, terms) from the server.
        /// </summary>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            var info = obj as PurchaseOrderBillInfo;
            if (info == null)
            {
                return;
            }
            this.QuabevoRequest(() => QuabevoPurchaseOrderRequestInfo.GetDetail(info.BillNo), x => x.SaftyInvoke<QuabevoPurchaseOrderDetailResponse>(quabevoResponse =>
            {
                CurrentInfo = quabevoResponse.Info;
                NotifyCurrentChanged();
                AddSubscribeNotify();
                if (requestCompleted != null)
                {
                    requestCompleted();
                }
            }));
        }

        /// <summary>
        /// Checks the deadline, then saves the order through the server (new or edited) and shows
        /// it in the read screen; the order list reloads.
        /// </summary>
        public override void Save()
        {
            // If either date is null, the lifted comparison is false and the save goes on.
            if (CurrentInfo.DeliveryDeadlineDate < CurrentInfo.PurchaseOrderDate)
            {
                MessageDialogView.ShowWarning(SelfView, "交货期限应晚于订购日期！");
                return;
            }
            base.Save();
            // Lines with nothing entered are not sent.
            CurrentInfo.RemoveNoInputtedProdInfos();
            this.QuabevoRequest(
                () =>
                {
                    if (DetailViewModelMode == DetailViewModelMode.New)
                    {
                        return QuabevoPurchaseOrderRequestInfo.SaveNew(CurrentInfo);
                    }
                    if (DetailViewModelMode == DetailViewModelMode.Modify)
                    {
                        return QuabevoPurchaseOrderRequestInfo.SaveEdit(CurrentInfo);
                    }
                    return null;
                },
                x =>
                {
                    // Only a new order takes its bill number from the response.
                    if (DetailViewModelMode == DetailViewModelMode.New)
                    {
                        CurrentInfo.BillNo = x.SaftyGetProperty<string, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<string>());
                    }
                    var displayMessage = LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully");
                    NavigateReadView<IReadPurchaseOrderBillDetailViewModel>(displayMessage);
                    ContainerViewModel.ListManagerViewModel.SaftyInvoke<PurchaseOrderBillListManagerViewModel>(viewModel => viewModel.RetryLoadData());
                },
                errorType: ScreenViewModelExtension.RequestErrorType.IgnoreDataResult);
        }

        /// <summary>
        /// 从请购单复制: the chosen requisition goes to its read screen's Order, which opens a new
        /// order made from it; this screen then closes.
        /// </summary>
        public override void CopyFromSuperiorBill()
        {
            var selectionViewModel = ClassFactory.GetInstance<IPurchaseRequisitionBillSelectionListManagerViewModel>();
            selectionViewModel.InitInfoCollectionView(
                () => ListDataFactory.GetInstance().OtherModelLoadPurchaseRInfos().ToObservableCollection(),
                "BillNo", ListSortDirection.Descending, theInfo =>
                {
                    CloseChildView();
                    if (theInfo == null)
                    {
                        return;
                    }
                    _anotherInfo = theInfo as PurchaseRequisitionBillInfo;
                    var requisitionViewModel = ClassFactory.GetInstance<IReadPurchaseRequisitionBillDetailViewModel>();
                    requisitionViewModel.InitRead(_anotherInfo);
                    requisitionViewModel.Order();
                    TryClose();
                });
            ActivateItem(selectionViewModel);
            _childView.WindowState = ChildViewState.SelectionList;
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
