/*
 * Shows, as a read-only tree, the chain of related bills around the bill set as this control's
 * DataContext, and opens a read-only detail dialog for any bill in it. Loading or a DataContext
 * change takes the BillInfo, fetches all related bills from ILightBillInfoService and marks the
 * current one as selected. It then links them into a parent/child tree and hands the root to
 * treeListView. The allitems field holds the flat list between fetching and tree building. A
 * button in a tree row calls ReadBillInfo, which picks the service and dialog by the row's
 * BillType.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Service;
using System.Windows.Controls;
using System.Windows;
using Quabevo.Data.Entity;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.QuoteBill;
using Quabevo.View.Interface.InquireBill;
using Quabevo.View.Interface.PurchaseRequisitionBill;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.Paymentrecord;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Module.Bill.Base.ControlViews
{
    public partial class LevelBillReadOnlyListManagerView : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        public BillInfo BillInfo { get; set; }
        public LightBillInfo LbillInfo { get; set; }
        /// <summary>
        /// Both Loaded and DataContextChanged rebuild the tree, so it follows the DataContext
        /// whether it is set before or after the control appears. The Caliburn.Micro binding makes
        /// this control its own model, so actions such as ReadBillInfo resolve against it.
        /// </summary>
        public LevelBillReadOnlyListManagerView()
        {
            InitializeComponent();
            Caliburn.Micro.Bind.SetModelWithoutContext(this, this);
            this.Loaded += (s, e) =>
            {
                BillInfo = this.DataContext as BillInfo;
                LoadRootSource();
            };
            this.DataContextChanged += (s, e) =>
            {
                BillInfo = e.NewValue as BillInfo;
                LoadRootSource();
            };
        }
        /// <summary>
        /// A null BillInfo, or a DataContext that is not a BillInfo, leaves the tree empty. The
        /// root is cleared before the new one is assigned, so the control drops the previous tree
        /// first.
        /// </summary>
        private void LoadRootSource()
        {
            if (null != BillInfo)
            {
                LbillInfo = GetSuperiorInfo(BillInfo);
                treeListView.RootSource = null;
                treeListView.RootSource = LbillInfo;
            }
            else
            {
                treeListView.RootSource = null;
            }
        }

        /// <summary>
        /// Flat list from the last fetch; InitLightBillInfo reads it to find children, so it must
        /// be filled before the tree is built.
        /// </summary>
        List<LightBillInfo> allitems = new List<LightBillInfo>();
        /// <summary>
        /// The first item in the service's list is taken as the tree root. Only the first item
        /// whose BillNo matches the current bill is flagged IsSelected. An empty list returns null,
        /// which leaves the tree with no root.
        /// </summary>
        private LightBillInfo GetSuperiorInfo(BillInfo BillInfo)
        {
            ILightBillInfoService lightBillInfoService = Core.Container.ClassFactory.GetInstance<ILightBillInfoService>();
            allitems = lightBillInfoService.GetAllBills(BillInfo);
            if (allitems.Count > 0)
            {
                foreach (LightBillInfo item in allitems)
                {
                    if (item.BillNo == BillInfo.BillNo)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }
                return InitLightBillInfo(allitems.First());
            }
            else
                return null;
        }

        /// <summary>
        /// Builds the tree depth-first. Each item in allitems whose pBillNO equals this item's
        /// BillNo is appended to SubordinateInfos and then expanded in turn. Example: A is the
        /// root, B has pBillNO A and C has pBillNO B, giving A with child B and B with child C.
        /// Children keep the order they have in allitems.
        /// </summary>
        private LightBillInfo InitLightBillInfo(LightBillInfo item)
        {
            IEnumerable<LightBillInfo> tmpCol = (from tr in allitems where tr.pBillNO == item.BillNo select tr);
            foreach (LightBillInfo lightBillInfo in tmpCol)
            {
                item.SubordinateInfos.Add(lightBillInfo);
                InitLightBillInfo(lightBillInfo);
            }
            return item;
        }



        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps a handler that unsubscribes between the null
            // check and the call from causing a null invocation.
            var handler = this.PropertyChanged;
            if (null != handler)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion //INotifyPropertyChanged Members

        /// <summary>
        /// The clicked button's DataContext is the tree row's LightBillInfo. BillType is a decimal
        /// matched on its string form, so the fractional code 7.5 has its own case. A code with no
        /// case opens nothing.
        /// </summary>
        private void ReadBillInfo(object sender, RoutedEventArgs e)
        {
            Core.ViewModelComponent.Interfaces.IReadDetailViewModel dialog = null;
            LightBillInfo lightBillInfo = (sender as Button).DataContext as LightBillInfo;
            switch (lightBillInfo.BillType.ToString())
            {
                case "1":
                    {
                        // Before a requisition is shown, its ordering status is recomputed from
                        // the purchase orders (BillType 4) related to it.
                        IPurchaseRequisitionService purchaseRequisitionService = Core.Container.ClassFactory.GetInstance<IPurchaseRequisitionService>();
                        PurchaseRequisitionBillInfo model = purchaseRequisitionService.GetPurchaseRequisitionBillInfo(lightBillInfo.BillNo);
                        if (null != model)
                        {
                            ILightBillInfoService service = Core.Container.ClassFactory.GetInstance<ILightBillInfoService>();
                            IEnumerable<LightBillInfo> orderItems = service.GetAllBills(model).Where(tr => tr.BillType == 4m);
                            List<ProdInfoOfPurchaseOrder> listPordInfo = new List<ProdInfoOfPurchaseOrder>();
                            IPurchaseOrderService purchaseOrderService = Core.Container.ClassFactory.GetInstance<IPurchaseOrderService>();
                            foreach (LightBillInfo orderItem in orderItems)
                            {
                                List<ProdInfoOfPurchaseOrder> prodInfoOfOrders = purchaseOrderService.GetProdInfoOfOrders(orderItem.BillNo);
                                listPordInfo.AddRange(prodInfoOfOrders);
                            }
                            // Total quantity over the products of all those purchase orders,
                            // compared with the requisition's own total. Example: 10 requested and
                            // 10 ordered gives the fully-ordered status; 4 ordered gives partially
                            // ordered; 0 ordered gives not ordered. A requisition with no products
                            // totals 0, and 0 >= 0 gives the fully-ordered status.
                            decimal? NoOrderQuantity = listPordInfo.Sum(tr1 => tr1.Quantity);
                            decimal? AllProdReqQuantity = model.ProdInfos.Sum(tr => tr.Quantity);
                            if (NoOrderQuantity >= AllProdReqQuantity && NoOrderQuantity != null)
                            {
                                model.Status = "全部订购";
                            }
                            else if (NoOrderQuantity > 0 && NoOrderQuantity != null && NoOrderQuantity < AllProdReqQuantity && NoOrderQuantity != null)
                            {
                                model.Status = "部分订购";
                            }
                            else
                            {
                                model.Status = "未订购";
                            }
                        }
                        // A requisition that is missing or flagged deleted shows a warning instead
                        // of the dialog. This check comes after the status step, which runs only
                        // for a non-null model.
                        if (null == model || model.IsDeleted)
                        {
                            MessageDialogView.ShowWarning(null, "该请购单已被删除。", MessageDialogButton.OK);
                            return;
                        }
                        dialog = Core.Container.ClassFactory.GetInstance<IOnlyReadPurchaseRequisitionBillDetailViewModel>();
                        if (dialog != null)
                        {
                            dialog.DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly;
                            dialog.InitRead(model);
                            ViewManager.ShowDialog(dialog);
                        }
                    }
                    break;
                case "2":
                    {
                        // Inquiry, quote and purchase-order bills follow one pattern: resolve the
                        // read-only dialog, load the full bill by number, set ReadOnly mode,
                        // initialise and show it.
                        dialog = Core.Container.ClassFactory.GetInstance<IOnlyReadInquireBillDetailViewModel>();
                        IInquireService inquireService = Core.Container.ClassFactory.GetInstance<IInquireService>();
                        InquireBillInfo model = inquireService.GetInquireBillInfo(lightBillInfo.BillNo);
                        if (dialog != null)
                        {
                            dialog.DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly;
                            dialog.InitRead(model);
                            ViewManager.ShowDialog(dialog);
                        }
                    }
                    break;
                case "3":
                    {
                        dialog = Core.Container.ClassFactory.GetInstance<IOnlyReadQuoteBillDetailViewModel>();
                        IQuoteService quoteService = Core.Container.ClassFactory.GetInstance<IQuoteService>();
                        QuoteBillInfo model = quoteService.GetQuoteBillInfo(lightBillInfo.BillNo);
                        if (dialog != null)
                        {
                            dialog.DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly;
                            dialog.InitRead(model);
                            ViewManager.ShowDialog(dialog);
                        }
                    }
                    break;
                case "4":
                    {
                        dialog = Core.Container.ClassFactory.GetInstance<IOnlyReadPurchaseOrderBillDetailViewModel>();
                        IPurchaseOrderService purchaseOrderService = Core.Container.ClassFactory.GetInstance<IPurchaseOrderService>();
                        // The lookup by number returns a collection; only its first purchase order
                        // is shown.
                        PurchaseOrderBillInfo model = purchaseOrderService.GetPurchaseOrderByBillNo(lightBillInfo.BillNo).FirstOrDefault();
                        if (dialog != null)
                        {
                            dialog.DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly;
                            dialog.InitRead(model);
                            ViewManager.ShowDialog(dialog);
                        }
                    }
                    break;
                case "6":
                    {
                        // Payment, warehouse-entry, warehouse-exit and stock-check records are
                        // fetched by the "BillNo" column and stored back into lightBillInfo. That
                        // assignment compiles only because each record type derives from
                        // LightBillInfo. If no record matches, nothing is shown and no message
                        // appears.
                        IPaymentrecordInfoService paymentrecordInfoService = Core.Container.ClassFactory.GetInstance<IPaymentrecordInfoService>();
                        lightBillInfo = paymentrecordInfoService.GetListByCondition<PaymentrecordInfo>("BillNo", lightBillInfo.BillNo).FirstOrDefault();
                        if (lightBillInfo != null)
                        {
                            ViewManager.ShowDetailDialog<IOnlyReadPaymentrecordDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly, lightBillInfo, null);
                        }
                    }
                    break;
                case "8":
                    {
                        // Same lookup-and-show pattern as the payment case, for warehouse-entry
                        // bills.
                        IEnterWarehouseBillInfoService enterWarehouseBillInfoService = Core.Container.ClassFactory.GetInstance<IEnterWarehouseBillInfoService>();
                        lightBillInfo = enterWarehouseBillInfoService.GetListByCondition<EnterWarehouseBillInfo>("BillNo", lightBillInfo.BillNo).FirstOrDefault();
                        if (lightBillInfo != null)
                        {
                            ViewManager.ShowDetailDialog<IOnlyReadEnterWarehouseBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly, lightBillInfo, null);
                        }
                    }
                    break;
                case "9":
                    {
                        // Warehouse-exit bills use the same pattern through
                        // IOutWarehouseBillInfoService, although the local is named after the
                        // entry service.
                        IOutWarehouseBillInfoService enterWarehouseBillInfoService = Core.Container.ClassFactory.GetInstance<IOutWarehouseBillInfoService>();
                        lightBillInfo = enterWarehouseBillInfoService.GetListByCondition<OutWarehouseBillInfo>("BillNo", lightBillInfo.BillNo).FirstOrDefault();
                        if (lightBillInfo != null)
                        {
                            ViewManager.ShowDetailDialog<IOnlyReadOutWarehouseBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly, lightBillInfo, null);
                        }
                    }
                    break;
                case "7.5":
                    {
                        // Code 7.5 is for stock-check bills, fetched through
                        // ICheckWarehouseBillInfoService under the same pattern.
                        ICheckWarehouseBillInfoService enterWarehouseBillInfoService = Core.Container.ClassFactory.GetInstance<ICheckWarehouseBillInfoService>();
                        lightBillInfo = enterWarehouseBillInfoService.GetListByCondition<CheckWarehouseBillInfo>("BillNo", lightBillInfo.BillNo).FirstOrDefault();
                        if (lightBillInfo != null)
                        {
                            ViewManager.ShowDetailDialog<IOnlyReadCheckWarehouseBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly, lightBillInfo, null);
                        }
                    }
                    break;
            }
        }

    }
}
