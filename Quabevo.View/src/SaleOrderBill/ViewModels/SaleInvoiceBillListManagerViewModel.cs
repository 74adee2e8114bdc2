/*
 * Lists the sale invoices of one sale order bill and opens a detail screen to add, edit or delete
 * them. Init stores the order bill and loads its invoices, and the list, detail and new-invoice
 * paths read that stored bill, so Init must run before LoadData, New or Modify. New and Modify
 * give the detail view model a callback that, when it receives a SaleInvoiceBillInfo, reloads this
 * list and tells the sale order bill list manager that its invoice list changed. Delete does the
 * same after its server request succeeds. Modify and Delete refuse records flagged as web data and
 * show a dialog instead.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.SaleOrderBill.Views;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    internal class SaleInvoiceBillListManagerViewModel :
        ListManagerViewModel<SaleInvoiceBillInfo>,
        ISaleInvoiceBillListManagerViewModel
    {
        /// <summary>
        /// Null until Init runs. LoadData and Modify dereference its BillNo, so calling them before
        /// Init would fail on a null reference.
        /// </summary>
        private SaleOrderBillInfo _orderBillInfo;

        public override string DisplayName
        {
            // The title always comes from the "MakeInvoice" language key, so a value passed to the
            // setter never shows up through this getter.
            get { return GetLanguageValue("MakeInvoice"); }

            set { base.DisplayName = value; }
        }

        /// <summary>
        /// 전체 Screen에서 관리하는 ViewModel
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            // This is resolved from ClassFactory on every access rather than cached. It hosts the
            // detail screens that New and Modify open.
            get { return ClassFactory.GetInstance<IContainerSaleOrderBillManagerViewModel>(); }
        }

        /// <summary>
        /// 초기화
        /// </summary>
        public void Init(SaleOrderBillInfo billInfo)
        {
            // The field must be assigned before LoadData, because the list request is built from
            // its BillNo.
            _orderBillInfo = billInfo;

            LoadData();
        }

        /// <summary>
        /// 지정된 조건으로 데이터를 부른다.
        /// </summary>
        public void LoadData()
        {
            // This fetches the invoice list by the stored order bill number. The handler reads the
            // response as a QuabevoSaleInvoiceListResponse through SaftyInvoke.
            this.QuabevoRequest(() => QuabevoRequestInfo.QuabevoSaleInvoiceRequestInfo.GetList(_orderBillInfo.BillNo),

                             x => x.SaftyInvoke<QuabevoSaleInvoiceListResponse>(quabevoResponse =>
                                                                             {
                                                                                 // Each load wraps the response infos in a new
                                                                                 // collection and rebinds the view to it, replacing
                                                                                 // the previous list instead of merging into it.
                                                                                 var infos = new ObservableCollection<SaleInvoiceBillInfo>(quabevoResponse.Infos);
                                                                                 InitInfoCollectionView(infos, null);
                                                                             }));
        }

        /// <summary>
        /// 추가
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.BillInvoiceNew)]
        public override void New()
        {
            // The new invoice is built from the current order bill.
            var newDeal = new SaleInvoiceBillInfo(_orderBillInfo);

            var dvm = ClassFactory.GetInstance<ISaleInvoiceBillDetailViewModel>();
            dvm.DetailViewModelMode = DetailViewModelMode.New;
            // The callback refreshes only when it receives a SaleInvoiceBillInfo. Null or any
            // other object returns early, leaving both this list and the order bill list
            // unchanged.
            dvm.Init(newDeal, obj =>
                                  {
                                      var bill = obj as SaleInvoiceBillInfo;
                                      if (bill == null) return;

                                      LoadData();
                                      ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>().
                                          NotifyInvoiceListChanged();
                                  });

            // The detail view model is first made the container's active item, and then the
            // selection content area is opened to show it.
            ContainerViewModel.ActivateItem2(dvm);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// 수정
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.BillInvoiceModify)]
        public override void Modify()
        {
            var current = GetCurrentInfo();
            // With no row selected, nothing is requested or opened.
            if (current == null) return;

            // Web-data invoices cannot be edited here. The dialog replaces the edit, and no
            // request is sent.
            if (current.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }

            // The detail is fetched fresh by order bill number and the selected invoice's Id, so
            // the detail screen works on the server copy rather than on the list row.
            this.QuabevoRequest(() => QuabevoRequestInfo.QuabevoSaleInvoiceRequestInfo.GetDetail(_orderBillInfo.BillNo, current.Id),

                             x => x.SaftyInvoke<QuabevoSaleInvoiceDetailResponse>(quabevoResponse =>
                                                            {
                                                                var dvm = ClassFactory.GetInstance<ISaleInvoiceBillDetailViewModel>();
                                                                dvm.DetailViewModelMode = DetailViewModelMode.Modify;
                                                                dvm.Init(quabevoResponse.Info, obj =>
                                                                                                {
                                                                                                    var bill = obj as SaleInvoiceBillInfo;
                                                                                                    if (bill == null) return;

                                                                                                    LoadData();
                                                                                                    ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>().
                                                                                                        NotifyInvoiceListChanged();
                                                                                                });

                                                                // Unlike New, Modify also activates the detail view
                                                                // model in this list view model before handing it to
                                                                // the container.
                                                                ActivateItem(dvm);
                                                                ContainerViewModel.ActivateItem2(dvm);
                                                                ContainerViewModel.OpenSelectionContentControl();
                                                            }));
        }

        /// <summary>
        /// 삭제
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.BillInvoiceDelete)]
        public override void Delete()
        {
            var current = GetCurrentInfo();
            if (current == null) return;

            if (current.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }

            //Delete it?
            if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
            {
                return;
            }

            // The delete uses the invoice's own FK_BILL_NO rather than the stored order bill's
            // BillNo.
            this.QuabevoRequest(() =>
                                 QuabevoRequestInfo.QuabevoSaleInvoiceRequestInfo.Delete(current.FK_BILL_NO,
                                                                                   current.Id),

                             (x) =>
                                 {
                                     // This success handler uses the response without SaftyInvoke.
                                     // It shows the message, reloads the list and notifies the
                                     // order bill list, in that order.
                                     ContainerViewModel.MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                                     LoadData();
                                     ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>().
                                         NotifyInvoiceListChanged();
                                 }
                );
        }
    }
}
