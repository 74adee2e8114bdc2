/*
 * A window whose public methods each run one batch step for generating test documents: a contract,
 * an import of purchase requisitions, then inquiry, quote, purchase order, warehouse-out, return,
 * invoice and payment bills. Each method resolves its view-model interface from ClassFactory and
 * calls a single batch method on it. The window keeps no state and enforces no order, so the
 * caller must run the steps in an order where each step's source documents already exist. The
 * steps are virtual, so a derived window can replace any one of them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Quabevo.Core.Container;
using Quabevo.View.Interface.Contract;
using Quabevo.View.Interface.Invoice;
using Quabevo.View.Interface.Paymentrecord;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.PurchaseRequisitionBill;
using Quabevo.View.Interface.QuoteBill;
using Quabevo.View.Interface.ReturnedBill;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.View.Interface.InquireBill;
using Quabevo.Shell.ViewModels;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Shell.Views.GenericViews.GenerateInfo
{
    /// <summary>
    /// GenerateInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class GenerateInfoView : Window
    {
        public GenerateInfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 生成完整流程
        /// </summary>
        public void GenerateContractInfo()
        {
            // The instance is fetched afresh on each call, and nothing is cached on the window.
            ClassFactory.GetInstance<IContractDetailViewModel>().BatchAddContract();
        }

        public virtual void Import(string importType)
        {
            // The import type and the literal 50 are passed through unchanged. The cast gives the
            // null argument the ScreenViewModel type, so no screen is supplied to the import.
            ClassFactory.GetInstance<IPurchaseRequisitionBillListManagerViewModel>().BatchImport(importType, 50, (ScreenViewModel)null);
        }

        /// <summary>
        /// 询价单:从采购申请单
        /// </summary>
        public virtual void InquireFromPurchaseReq()
        {
            // Copies from existing purchase requisitions, so Import must have produced them first.
            ClassFactory.GetInstance<IInquireBillDetailViewModel>().BatchCopyFromPurchaseReq();

        }

        /// <summary>
        /// 报价单:从询价单
        /// </summary>
        public virtual void QuoteFromInquire()
        {
            // The literals 125 and 4 are fixed here, and a caller cannot change them without
            // overriding the method.
            ClassFactory.GetInstance<IQuoteBillDetailViewModel>().BatchCopyFromInquire(125, 4);
        }

        /// <summary>
        /// 采购单:从报价单
        /// </summary>
        public virtual void OrderFromQuote()
        {
            ClassFactory.GetInstance<IPurchaseOrderBillDetailViewModel>().BatchCopyFromQuoteBill();

        }

        /// <summary>
        /// 出库单:拷贝入库单
        /// </summary>
        public virtual void OutWarehouseFromEnterWarehouse()
        {
            ClassFactory.GetInstance<IOutWarehouseBillDetailViewModel>().BatchOutWarehouse();
        }

        /// <summary>
        /// 退货单:从收货单入库
        /// </summary>
        public virtual void ReturnProdsFromReceiverBill()
        {

            ClassFactory.GetInstance<IReturnedBillDetailViewModel>().BatchReturnProdsFromReceiverBill();
        }

        public virtual void InvoiceFromPurchaseOrderBill()
        {
            ClassFactory.GetInstance<IInvoiceDetailViewModel>().BatchInvoiceFromPurchaseOrderBill();
        }

        public virtual void PayFromPurchaseOrderBill()
        {
            ClassFactory.GetInstance<IPaymentrecordDetailViewModel>().BatchPayFromPurchaseOrderBill();
        }

    }
}
