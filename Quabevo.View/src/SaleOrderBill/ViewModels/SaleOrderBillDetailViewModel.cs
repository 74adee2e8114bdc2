/*
 * Drives the sale order detail screen in new, modify and read modes, exchanging request and
 * response objects with the server. New mode copies or blanks the order, then a draft request
 * supplies the customer list, remarks and our contact. Modify mode fetches the full order by bill
 * number before subscribing to change notices. Choosing a customer copies its number, name and
 * contact onto the order. Save checks quantities, drops empty lines, recomputes totals and sends a
 * new or edit request, after which the screen turns read-only and the list reloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.SaleOrderBill;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    /// <summary>
    /// 销售订单 详细信息
    /// Sale order detail; the read screen derives from it.
    /// </summary>
    internal class SaleOrderBillDetailViewModel : BillDetailViewModelWithProd<SaleOrderBillInfo, ProdInfoOfSaleOrder>, ISaleOrderBillDetailViewModel
    {
        /// <summary>
        /// Resolved from ClassFactory on each read.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerSaleOrderBillManagerViewModel>(); }
        }

        /// <summary>
        /// Stays empty until the new-order draft response arrives.
        /// </summary>
        private ObservableCollection<CustomerInfo> _customerInfoDataSource = new ObservableCollection<CustomerInfo>();
        private CustomerInfo _customerInfosSelected;

        /// <summary>
        /// 客户列表
        /// </summary>
        public ObservableCollection<CustomerInfo> CustomerInfoDataSource
        {
            get { return _customerInfoDataSource; }
            set
            {
                _customerInfoDataSource = value;
                NotifyOfPropertyChange(() => CustomerInfoDataSource);
            }
        }

        /// <summary>
        /// 选中的客户：订单的客户及其联系人随之更换
        /// </summary>
        public CustomerInfo CustomerInfosSelected
        {
            get { return _customerInfosSelected; }
            set
            {
                _customerInfosSelected = value;
                NotifyOfPropertyChange(() => CustomerInfosSelected);
                // The selection is stored and announced even without an order. A null selection
                // leaves the order's customer fields as they were.
                if (value == null || CurrentInfo == null)
                {
                    return;
                }
                CurrentInfo.CustomerInfo = value;
                CurrentInfo.FK_CUSTOMER_NO = value.CustomerNo;
                CurrentInfo.CustomerName = value.CustomerName;
                CurrentInfo.CustomerContacterName = value.ContacterName;
                CurrentInfo.CustomerTelNo = value.ContacterTelNo;
            }
        }

        /// <summary>
        /// Used when the container builds the screen without arguments; the service is resolved
        /// from ClassFactory.
        /// </summary>
        public SaleOrderBillDetailViewModel()
            : this(ClassFactory.GetInstance<ISaleOrderService>())
        {
        }

        public SaleOrderBillDetailViewModel(ISaleOrderService saleOrderService)
        {
            CurBillService = saleOrderService;
            // Titles shown for the new, modify and read modes.
            _newDiaplayName = "新建销售订单";
            _modifyDiaplayName = "修改销售订单";
            _readDiaplayName = "查看销售订单详情";
        }

        /// <summary>
        /// The new order is a copy of the order the screen was opened with, or starts blank with three
        /// empty lines; the server's draft then fills remarks and our contact.
        /// </summary>
        public override void LoadNewInfo()
        {
            // A sale order passed in as AnotherInfo is copied. Anything else gives a blank order
            // with three empty product lines to type into.
            if (AnotherInfo is SaleOrderBillInfo)
                CurrentInfo = SaleOrderBillInfo.Copy((SaleOrderBillInfo)AnotherInfo);
            else
            {
                CurrentInfo = SaleOrderBillInfo.New();
                Enumerable.Range(0, 3).Foreach(r => CurrentInfo.UIProdInfos.Add(new ProdInfoOfSaleOrder()));
            }
            // Runs after CurrentInfo is set, so the base sees the order this method chose.
            base.LoadNewInfo();
            this.QuabevoRequest(QuabevoSaleOrderRequestInfo.WillNew, x => x.SaftyInvoke<QuabevoSaleOrderWillNewResponse>(quabevoResponse =>
            {
                // A missing customer list becomes an empty one.
                CustomerInfoDataSource = new ObservableCollection<CustomerInfo>(quabevoResponse.Customers ?? new List<CustomerInfo>());
                if (quabevoResponse.Info != null)
                {
                    // Remarks from a copied order are kept, and only null remarks take the draft's
                    // remarks. Our contact is always overwritten by the draft.
                    CurrentInfo.Remarks = CurrentInfo.Remarks ?? quabevoResponse.Info.Remarks;
                    CurrentInfo.OurContacterName = quabevoResponse.Info.OurContacterName;
                }
                // Change notices are subscribed only after the server fields are filled in.
                AddSubscribeNotify();
            }));
        }

        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            // The order's lines come from its detail; the list row carries none.
            LoadRelativeEntity(CurrentInfo, AddSubscribeNotify);
        }

        /// <summary>
        /// 加载明细：用单号向服务器取整张销售订单（含物品）
        /// </summary>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            // Anything other than a sale order is ignored.
            var info = obj as SaleOrderBillInfo;
            // Modify fetches the detail once, in LoadModifyInfo, subscribing when it answers: base.LoadModifyInfo's bare call fetches nothing.
            if (info == null || (requestCompleted == null && DetailViewModelMode == DetailViewModelMode.Modify))
            {
                return;
            }
            this.QuabevoRequest(() => QuabevoSaleOrderRequestInfo.GetDetail(info.BillNo), x => x.SaftyInvoke<QuabevoSaleOrderDetailResponse>(quabevoResponse =>
            {
                // The server's order replaces CurrentInfo entirely, and bindings are told about it
                // before the callback runs.
                CurrentInfo = quabevoResponse.Info;
                NotifyCurrentChanged();
                if (requestCompleted != null)
                {
                    requestCompleted();
                }
            }));
        }

        /// <summary>
        /// 保存：新建发 SaveNew（服务器返回单号），修改发 SaveEdit，成功后转到只读界面并刷新列表
        /// </summary>
        public override void Save()
        {
            base.Save();
            // Example: quantities null, 0 and 0 give the warning and send nothing; 0 and 5 pass,
            // and the zero line stays.
            if (CurrentInfo.UIProdInfos.All(x => x.Quantity.IsNullOrZero()))
            {
                MessageDialogView.ShowWarning(SelfView, "订货数量不能全部为0！", MessageDialogButton.OK);
                return;
            }
            // Empty lines are dropped only after the check passes, and totals are then computed
            // over the lines that remain.
            CurrentInfo.RemoveNoInputtedProdInfos();
            SumAggregateAmount();
            // Captured once, so the request and its callback agree on new versus edit.
            var isNew = DetailViewModelMode == DetailViewModelMode.New;
            this.QuabevoRequest(
                () => isNew ? (QuabevoResponseInfoBase)QuabevoSaleOrderRequestInfo.SaveNew(CurrentInfo) : QuabevoSaleOrderRequestInfo.SaveEdit(CurrentInfo),
                x =>
                {
                    if (isNew)
                    {
                        // The server returns the new bill number as its result, converted to a
                        // string.
                        CurrentInfo.BillNo = x.SaftyGetProperty<string, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<string>());
                    }
                    _savedSuccess = true;
                    NavigateReadView<IReadSaleOrderBillDetailViewModel>(LanguageReader.GetValue(isNew ? "Message_NewSuccessfully" : "Message_ModifySuccessfully"));
                    // The list reloads only when the container's list view model implements the
                    // sale order list interface.
                    ContainerViewModel.ListManagerViewModel.SaftyInvoke<ISaleOrderBillListManagerViewModel>(viewModel => viewModel.RetryLoadData());
                },
                errorType: ScreenViewModelExtension.RequestErrorType.IgnoreDataResult);
        }

        /// <summary>
        /// Lines added in this screen are typed as sale order lines.
        /// </summary>
        protected override ProdInfoOfBill NewProdInfo
        {
            get { return new ProdInfoOfSaleOrder(); }
        }

        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
        }

        protected override void SumAggregateAmount()
        {
            // The totals are computed by the order itself, from its current lines.
            _currentInfo.CalcAggregateAmount();
        }

        public void InitProjectInfo(string projectName)
        {
            InitProjectInfo();
        }
    }
}
