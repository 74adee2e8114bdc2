/*
 * Lists the payments recorded against one sale order bill and opens the payment detail view to add
 * or edit them; deletion is done in place. Init stores the bill and loads its payments, and
 * LoadData, New and Modify all read that stored bill, so Init must run first. New and Modify hand
 * the detail view a callback that, on receiving a saved SalePaymentBillInfo, reloads this list and
 * calls NotifyPaymentListChanged on the sale order list manager. Delete does the same refresh
 * after a successful delete. Records flagged IsWebData only show the web message dialog and cannot
 * be edited or deleted here.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SaleOrderBill;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    /// <summary>
    /// 销售单据收款管理ViewModel
    /// </summary>
    public class SalePaymentBillListManagerViewModel : ListManagerViewModel<SalePaymentBillInfo>, ISalePaymentBillListManagerViewModel
    {
        #region 变量：_orderBillInfo 单据
        /// <summary>
        /// 单据
        /// </summary>
        private SaleOrderBillInfo _orderBillInfo;
        #endregion

        #region 重写属性：DisplayName 显示名称
        /// <summary>
        /// 显示名称
        /// </summary>
        public override string DisplayName
        {
            // The title is always read from the language resource. The setter still passes values
            // to the base, but this getter ignores them.
            get { return LanguageReader.GetValueEx("CollectAmount"); }
            set { base.DisplayName = value; }
        }
        #endregion

        #region 属性：ContainerViewModel 容器ViewModel
        /// <summary>
        /// 容器ViewModel
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerSaleOrderBillManagerViewModel>(); }
        }
        #endregion

        #region 方法：Init 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(SaleOrderBillInfo billInfo)
        {
            // The bill must be stored before LoadData, since the list request is keyed by its
            // BillNo.
            _orderBillInfo = billInfo;
            LoadData();
        }
        #endregion

        #region 方法：LoadData 载入数据
        /// <summary>
        /// 载入数据
        /// </summary>
        public void LoadData()
        {
            // Each load requests the payment list for the stored bill's BillNo, then builds a new
            // ObservableCollection from the response's Infos for the collection view.
            this.QuabevoRequest(() => QuabevoSalePaymentRequestInfo.GetList(_orderBillInfo.BillNo),
                            x => x.SaftyInvoke<QuabevoSalePaymentListResponse>(quabevoResponse =>
                            {
                                var collection = new ObservableCollection<SalePaymentBillInfo>(quabevoResponse.Infos);
                                base.InitInfoCollectionView(collection, null);
                            }));
        }
        #endregion

        #region New 新增
        /// <summary>
        /// 新增
        /// </summary>
        [Authority(Module = ModuleAuthority.SalePayment_New)]
        public override void New()
        {
            // The new payment is built from the stored order bill. The detail view is put in New
            // mode before Init, so its OnSave calls SaveNew.
            var someInfo = new SalePaymentBillInfo(_orderBillInfo);
            var detailViewModel = ClassFactory.GetInstance<ISalePaymentBillDetailViewModel>();
            detailViewModel.DetailViewModelMode = DetailViewModelMode.New;
            detailViewModel.Init(someInfo, (obj) =>
            {
                var someInfo1 = obj as SalePaymentBillInfo;
                // A null or non-payment argument means nothing was saved, so the list is left
                // unchanged and the sale order list manager is not notified.
                if (someInfo1 == null)
                {
                    return;
                }
                LoadData();
                ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>().NotifyPaymentListChanged();
            });
            // The detail view is activated in the container, and the selection content control is
            // opened to show it; the detail view closes that control again after a successful save
            // while the container is active.
            ContainerViewModel.ActivateItem2(detailViewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }
        #endregion

        #region Modify 编辑
        /// <summary>
        /// 编辑
        /// </summary>
        [Authority(Module = ModuleAuthority.SalePayment_Edit)]
        public override void Modify()
        {
            var someInfo = GetCurrentInfo();
            if (someInfo == null)
            {
                return;
            }
            // Web-originated records show the web message dialog and are not opened for editing.
            if (someInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }
            // Fetches a fresh copy by the stored bill's BillNo and the record's Id. The editor
            // receives the response's Info, not the selected list item.
            this.QuabevoRequest(() => QuabevoSalePaymentRequestInfo.GetDetail(_orderBillInfo.BillNo, someInfo.Id),
                            x => x.SaftyInvoke<QuabevoSalePaymentDetailResponse>(quabevoResponse =>
                            {
                                var detailViewModel = ClassFactory.GetInstance<ISalePaymentBillDetailViewModel>();
                                detailViewModel.DetailViewModelMode = DetailViewModelMode.Modify;
                                // Modify mode makes the detail view's OnSave call SaveEdit; the
                                // callback refreshes exactly as in New.
                                detailViewModel.Init(quabevoResponse.Info, (obj) =>
                                {
                                    var someInfo1 = obj as SalePaymentBillInfo;
                                    if (someInfo1 == null)
                                    {
                                        return;
                                    }
                                    LoadData();
                                    ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>().NotifyPaymentListChanged();
                                });
                                // Unlike New, the detail view is also activated on this list
                                // manager before being activated in the container.
                                ActivateItem(detailViewModel);
                                ContainerViewModel.ActivateItem2(detailViewModel);
                                ContainerViewModel.OpenSelectionContentControl();
                            }));
        }
        #endregion

        #region Delete 删除
        /// <summary>
        /// 删除
        /// </summary>
        [Authority(Module = ModuleAuthority.SalePayment_Delete)]
        public override void Delete()
        {
            var someInfo = GetCurrentInfo();
            if (someInfo == null)
            {
                return;
            }
            if (someInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }
            // Only a Cancel result stops the delete; any other result from the OK/Cancel dialog
            // proceeds.
            var result = MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.OKCancel);
            if (result == MessageDialogResult.Cancel)
            {
                return;
            }
            // The delete is keyed by the record's own FK_BILL_NO and Id, not by the stored bill.
            this.QuabevoRequest(() => QuabevoSalePaymentRequestInfo.Delete(someInfo.FK_BILL_NO, someInfo.Id),
                            x =>
                            {
                                // Runs only after a successful delete: a message is shown, the
                                // list reloads for the stored bill, and the sale order list
                                // manager is told the payment list changed.
                                ContainerViewModel.MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                                LoadData();
                                ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>().NotifyPaymentListChanged();
                            });
        }
        #endregion
    }
}
