/*
 * Defines an invoice bill entity that extends BillInfo with invoice fields, a list of invoice
 * records and a list of attachments, and its setters raise property-change notifications. New
 * builds an empty starting bill. Each Copy overload starts from New, copies header and contact
 * fields from an existing invoice or from a purchase order, and fills the record list. It then
 * sets PaymentAggregateAmount to the sum of the records' PaymentAmount. Every factory path leaves
 * the record list as an ObservableCollection, so later adds and removes can also be observed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.WPF;
using System.Linq.Expressions;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// KnownType lets a data-contract serializer accept BillRecordInfoOfInvoice objects inside the
    /// serialized graph of this bill.
    /// </summary>
    [KnownType(typeof(BillRecordInfoOfInvoice))]
    [Description("收货单基本信息")]
    public class InvoiceBillInfo : BillInfo
    {
        private IList<AttachmentInfoOfBill> _attachmentInfos;
        /// <summary>
        /// 附件
        /// </summary>
        public override IList<AttachmentInfoOfBill> AttachmentInfos
        {
            get { return _attachmentInfos; }
            set
            {
                _attachmentInfos = value;
                // The value is stored before NotifyOfPropertyChange is called, so any listener
                // that reads the property back gets the new value; every notifying setter here
                // follows the same order.
                NotifyOfPropertyChange(() => AttachmentInfos);
            }
        }

        private IList<BillRecordInfoOfInvoice> _billInfoOfInvoices;
        private string _invoiceNo;
        private string _invoiceType;
        private decimal _paymentAggregateAmount;
        private DateTime _receiveDate;
        private string _suppliercustomno;
        private int? _taxRate;
        private decimal? _amount;
        private string _invoiceno;
        private string _invoicetype;
        private DateTime _receivedate;
        private int? _taxrate;
        /// <summary>
        /// Backed by _receivedate. The similarly named _receiveDate field is not used by this
        /// property.
        /// </summary>
        public DateTime ReceiveDate
        {
            get { return _receivedate; }
            set { _receivedate = value; NotifyOfPropertyChange(() => ReceiveDate); }
        }
        public decimal? Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                NotifyOfPropertyChange(() => Amount);
            }
        }

        public string InvoiceNo
        {
            get { return _invoiceno; }
            set
            {
                _invoiceno = value;
                NotifyOfPropertyChange(() => InvoiceNo);
            }
        }

        public int? TaxRate
        {
            get { return _taxrate; }
            set { _taxrate = value; NotifyOfPropertyChange(() => TaxRate); }
        }

        public string InvoiceType
        {
            get { return _invoicetype; }
            set { _invoicetype = value; NotifyOfPropertyChange(() => InvoiceType); }
        }

        /// <summary>
        /// Nothing in this class recomputes this total when records are added, removed or edited
        /// after a factory returns, so callers that change records must set it themselves.
        /// </summary>
        public virtual decimal PaymentAggregateAmount
        {
            get { return _paymentAggregateAmount; }
            set
            {
                _paymentAggregateAmount = value;
                NotifyOfPropertyChange(() => PaymentAggregateAmount);
            }
        }

        public virtual IList<BillRecordInfoOfInvoice> BillInfoOfInvoices
        {
            get { return this._billInfoOfInvoices; }
            set
            {
                this._billInfoOfInvoices = value;
                NotifyOfPropertyChange(() => BillInfoOfInvoices);
            }
        }

        /// <summary>
        /// 采购单外部编号
        /// </summary>
        public virtual string OrderCustomBillNo { get; set; }

        public string SupplierCustomNo
        {
            get { return _suppliercustomno; }
            set
            {
                _suppliercustomno = value;
                NotifyOfPropertyChange(() => SupplierCustomNo);
            }
        }

        #region 构造方法
        /// <summary>
        /// New invoices get the current time as the receive date and a zero total. They start with
        /// an observable, empty record list.
        /// </summary>
        public static InvoiceBillInfo New()
        {
            // The initializer runs the notifying setters, but nothing can have subscribed yet on a
            // brand-new object. DateTime.Now gives local time.
            return new InvoiceBillInfo
            {
                ReceiveDate = DateTime.Now,
                PaymentAggregateAmount = 0,
                AttachmentInfos = new List<AttachmentInfoOfBill>(),
                BillInfoOfInvoices = new ObservableCollection<BillRecordInfoOfInvoice>()
            };
        }

        /// <summary>
        /// Copies an invoice with the receive date reset to now. Records are copied one by one, and
        /// when the source has none, a single new record is added so the bill is never empty.
        /// </summary>
        public static InvoiceBillInfo Copy(InvoiceBillInfo info)
        {
            // Starting from New means AttachmentInfos is already an empty list, so it stays
            // non-null even when the source has no attachments.
            var cp = New();
            cp.IsDemo = info.IsDemo;
            cp.ReceiveDate = DateTime.Now;
            // Only the fields assigned below are carried over; OrderCustomBillNo and the source's
            // PaymentAggregateAmount are not.
            cp.SupplierInfo = info.SupplierInfo;
            cp.SupplierName = info.SupplierName;
            cp.SupplierMobie = info.SupplierMobie;
            cp.SupplierTelCountryNo = info.SupplierTelCountryNo;
            cp.SupplierTelNo = info.SupplierTelNo;
            cp.SupplierContacterName = info.SupplierContacterName;
            cp.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            cp.SupplierFaxNo = info.SupplierFaxNo;
            cp.InvoiceNo = info.InvoiceNo;
            cp.Amount = info.Amount;
            cp.InvoiceType = info.InvoiceType;
            cp.TaxRate = info.TaxRate;
            cp.Remarks = info.Remarks;
            cp.OurName = info.OurName;
            cp.OurContacterName = info.OurContacterName;
            cp.OurIsMr = info.OurIsMr;
            cp.OurTelCountryNo = info.OurTelCountryNo;
            cp.OurTelNo = info.OurTelNo;
            cp.OurMobie = info.OurMobie;
            cp.OurFaxCountryNo = info.OurFaxCountryNo;
            cp.OurFaxNo = info.OurFaxNo;
            // A fresh collection is used so the copy never holds the source's record list; adding
            // to one bill does not affect the other.
            cp.BillInfoOfInvoices = new ObservableCollection<BillRecordInfoOfInvoice>();
            // A null list and an empty list take the same branch. Example: a source with 3 records
            // gives 3 copied records, while a source with none gives 1 new record.
            if (info.BillInfoOfInvoices != null && info.BillInfoOfInvoices.Count > 0)
            {
                foreach (var recordInfo in info.BillInfoOfInvoices)
                {
                    // Each record goes through BillRecordInfoOfInvoice.Copy, so the copy holds new
                    // record objects, not the source's.
                    cp.BillInfoOfInvoices.Add(BillRecordInfoOfInvoice.Copy(recordInfo));
                }
            }
            else
            {
                cp.BillInfoOfInvoices.Add(BillRecordInfoOfInvoice.New());
            }
            // The total is recomputed from the copied records rather than taken from the source.
            // Sum over decimal? skips null values, so .Value is non-null here.
            cp.PaymentAggregateAmount = cp.BillInfoOfInvoices.Sum(item => item.PaymentAmount).Value;
            // When the source's list is null, the empty list from New is kept rather than set to
            // null.
            if (info.AttachmentInfos != null)
            {
                cp.AttachmentInfos = new List<AttachmentInfoOfBill>(
                    info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));
            }

            return cp;
        }
        /// <summary>
        /// Builds an invoice from a purchase order as a single record copied from that order. A
        /// missing tax rate becomes 0.
        /// </summary>
        public static InvoiceBillInfo Copy(PurchaseOrderBillInfo info)
        {
            // Unlike the invoice overload, this one does not set InvoiceNo, Amount or Remarks, and
            // it leaves attachments as the empty list from New. Amount therefore stays null.
            var cp = New();
            cp.IsDemo = info.IsDemo;
            cp.ReceiveDate = DateTime.Now;
            cp.SupplierInfo = info.SupplierInfo;
            cp.SupplierName = info.SupplierName;
            cp.SupplierMobie = info.SupplierMobie;
            cp.SupplierTelCountryNo = info.SupplierTelCountryNo;
            cp.SupplierTelNo = info.SupplierTelNo;
            cp.SupplierContacterName = info.SupplierContacterName;
            cp.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            cp.SupplierFaxNo = info.SupplierFaxNo;
            cp.InvoiceType = info.InvoiceType;
            cp.TaxRate = info.TaxRate ?? 0;
            cp.OurName = info.OurName;
            cp.OurContacterName = info.OurContacterName;
            cp.OurIsMr = info.OurIsMr;
            cp.OurTelCountryNo = info.OurTelCountryNo;
            cp.OurTelNo = info.OurTelNo;
            cp.OurMobie = info.OurMobie;
            cp.OurFaxCountryNo = info.OurFaxCountryNo;
            cp.OurFaxNo = info.OurFaxNo;
            // The bill always ends up with exactly one record here, built from the whole purchase
            // order, so the total equals that record's PaymentAmount, or 0 when it is null.
            cp.BillInfoOfInvoices = new ObservableCollection<BillRecordInfoOfInvoice>();
            cp.BillInfoOfInvoices.Add(BillRecordInfoOfInvoice.Copy(info));//采购单生成发票后发票的原始数据为采购单变成收款通知单这里保留
            // Example: one record with a PaymentAmount of 100 gives a PaymentAggregateAmount of
            // 100.
            cp.PaymentAggregateAmount = cp.BillInfoOfInvoices.Sum(item => item.PaymentAmount).Value;
            return cp;
        }
        #endregion
    }
}
