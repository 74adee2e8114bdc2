/*
 * Shows a caller-supplied list of purchase order bills as a preview before import, then either
 * saves them or cancels. The caller first hands over the list and an optional callback through
 * InitCollectionData. Activation then binds that list to the collection view in descending order.
 * SaveImportData runs the save inside the shell's loading helper, delegating it to the resolved
 * bill list manager, and afterwards reports the count, refreshes the home count, closes, and calls
 * back with true. Cancel closes and calls back with false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface.PurchaseOrderBill;
using System.ComponentModel;
using Quabevo.Data.Service.Interface;
using Quabevo.Core.Container;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    class PreviewPurchaseOrderBillListViewModel : PurchaseOrderBillListManagerViewModel, IPreviewPurchaseOrderBillListViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PreviewPurchaseOrderBillListViewModel
        (
        IPurchaseOrderService _purchaseOrderService
        , ISupplierInfoService _supplierInfoService
        , IInvoiceService _invoiceService
        , IProdInfoService _prodInfoService
        , IPaymentrecordInfoService _paymentrecordInfoService
        , IPurchaseRequisitionService purchaseRequisitionService
        )
            : base(_purchaseOrderService, _supplierInfoService, _invoiceService, _prodInfoService, _paymentrecordInfoService, purchaseRequisitionService)
        {
            // The services are stored again after the base constructor has received them, so this
            // class's own members use the same instances.
            purchaseOrderService = _purchaseOrderService;
            supplierInfoService = _supplierInfoService;
            invoiceService = _invoiceService;
            prodInfoService = _prodInfoService;
            paymentrecordInfoService = _paymentrecordInfoService;
        }

        public void InitCollectionData(List<PurchaseOrderBillInfo> infos, Action<object> selectedAction)
        {
            // Only the reference is kept. OnActivate and SaveImportData read this list later, so
            // it must be set before the view is activated.
            _infos = infos;
            // A null callback leaves any previously stored callback in place instead of clearing
            // it.
            if (selectedAction != null)
            {
                this._selectedAction = selectedAction;
            }
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnActivate()
        {
            // The list is rebound on every activation, so a list replaced by InitCollectionData
            // shows up the next time the view opens.
            InitInfoCollectionView(_infos, null, ListSortDirection.Descending);
        }

        /// <summary>
        /// 导入保存
        /// </summary>
        public void SaveImportData()
        {
            ClassFactory.GetInstance<IShellViewModel>().Loading("系统正在努力导入数据中…", () =>
            {
                try
                {
                    IPurchaseOrderBillListManagerViewModel purchaseOrderBillListManagerViewModel = ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>();
                    // The same list shown in the preview is handed to the manager, so the rows
                    // that are saved are exactly the previewed rows.
                    purchaseOrderBillListManagerViewModel.SaveImportData(_infos);
                    return true;
                }
                catch (Exception)
                {
                    // Any exception is swallowed and reported to the loading helper only as false.
                    return false;
                }

            }, () =>
            {
                // The count comes from _infos, so it is the number of previewed rows.
                ContainerViewModel.MessagePopUpPanel.Show(string.Format("您已成功导入{0}条订单信息。", _infos.Count));
                ClassFactory.GetInstance<Interface.Home.IHomeViewModel>().NofityPurchaseOrderBillCountChanged();
                // The purchase order container is opened on the UI thread only when it is not
                // already active.
                if (!ContainerViewModel.IsActive)
                {
                    Core.WPF.Common.Threads.UIThread.Invoke(ViewManager.ShowContainer<IContainerPurchaseOrderBillManagerViewModel>);
                }
                // Closing and notifying the caller wait for the save, so the callback receives true
                // only once the import has been saved.
                TryClose();
                if (this._selectedAction != null)
                {
                    this._selectedAction(true);
                }
            });
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            // Closing happens before the callback, so the caller receives false after this view
            // has been asked to close.
            TryClose();
            if (this._selectedAction != null)
            {
                this._selectedAction(false);
            }
        }

        public void ItemSelectChanaged()
        {

        }
    }
}
