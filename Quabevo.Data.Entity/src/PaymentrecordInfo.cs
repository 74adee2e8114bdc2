/*
 * Models a supplier payment bill: the payment header, the bills behind the payment (Records), the
 * matching invoices (Invoices) and attachments, plus totals and order numbers that the mapper
 * leaves out of the table. New builds an instance whose collections are ready to use, and each
 * Copy overload starts from New and fills it from an existing payment, a purchase order or an
 * invoice bill. Supplier and our-side contact fields are assigned across field by field, while
 * list items are rebuilt through the item types' own Copy methods. A plain constructor call leaves
 * the collections null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using System.Collections.ObjectModel;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 付款单
    /// </summary>
    public class PaymentrecordInfo : BillInfo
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
                NotifyOfPropertyChange(() => AttachmentInfos);
            }
        }

        private string _supplierCustomNo;
        /// <summary>
        /// 供应商自定义编号
        /// </summary>
        public override string SupplierCustomNo
        {
            get { return _supplierCustomNo; }
            set
            {
                _supplierCustomNo = value;
                NotifyOfPropertyChange(() => SupplierCustomNo);
            }
        }

        #region 付款单特有信息

        /// <summary>
        /// PaymentDate is a non-nullable DateTime, so a plain constructor leaves it at
        /// DateTime.MinValue; New sets it to the current local time.
        /// </summary>
        private DateTime _paymentdate;
        /// <summary>
        /// 付款日期，必須要
        /// </summary> 
        public DateTime PaymentDate { get { return _paymentdate; } set { _paymentdate = value; NotifyOfPropertyChange(() => this.PaymentDate); } }

        private string _paymenttype;
        /// <summary>
        /// 付款方式
        /// </summary> 
        public string PaymentType { get { return _paymenttype; } set { _paymenttype = value; NotifyOfPropertyChange(() => this.PaymentType); } }

        /// <summary>
        /// Amount is nullable; of the Copy overloads only the payment-to-payment one sets it, so
        /// payments started from an order or an invoice begin with a null Amount.
        /// </summary>
        private decimal? _amount;
        /// <summary>
        /// 付款总金额，必須要
        /// </summary>
        public decimal? Amount { get { return _amount; } set { _amount = value; NotifyOfPropertyChange(() => this.Amount); } }

        /// <summary>
        /// The field is named _bills but backs Records; the setter fires when the whole list is
        /// replaced, not when items inside it change.
        /// </summary>
        private IList<RecordInfoOfPayment> _bills;
        /// <summary>
        /// 导致本次付款的单据集合
        /// </summary>
        public virtual IList<RecordInfoOfPayment> Records { get { return _bills; } set { _bills = value; NotifyOfPropertyChange(() => this.Records); } }

        private IList<InvoiceInfoOfPayment> _invoices;
        /// <summary>
        /// 付款单对应的发票信息
        /// </summary>
        public virtual IList<InvoiceInfoOfPayment> Invoices { get { return _invoices; } set { _invoices = value; NotifyOfPropertyChange(() => this.Invoices); } }

        #endregion

        #region 辅助字段

        /// <summary>
        /// 冗余字段，导致本次付款的单据集合的相关金额，预估总金额
        /// </summary>
        private double? _previewAmount;
        /// <summary>
        /// PreviewAmount and InvoiceAmount are double? while Amount is decimal?, so comparing or
        /// summing them needs an explicit conversion.
        /// </summary>
        public virtual double? PreviewAmount { get { return _previewAmount; } set { _previewAmount = value; NotifyOfPropertyChange(() => this.PreviewAmount); } }

        /// <summary>
        /// 冗余字段，导致本次付款的单据集合的相关金额，发票总额
        /// </summary>
        private double? _invoiceAmount;
        public virtual double? InvoiceAmount { get { return _invoiceAmount; } set { _invoiceAmount = value; NotifyOfPropertyChange(() => this.InvoiceAmount); } }

        /// <summary>
        /// 冗余字段，关联客户订单单据编号
        /// </summary>
        public virtual string OrderCustomBillNo { get; set; }

        /// <summary>
        /// 冗余字段，关联订单单据编号
        /// </summary>
        public virtual string OrderBillNo { get; set; }
        #endregion

        /// <summary>
        /// Both preview totals start at 0. Records and Invoices start as empty ObservableCollection
        /// instances, while AttachmentInfos starts as an empty List.
        /// </summary>
        public static PaymentrecordInfo New()
        {
            var entity = new PaymentrecordInfo
            {
                PaymentDate = DateTime.Now,
                PreviewAmount = 0,
                InvoiceAmount = 0,
                AttachmentInfos = new System.Collections.Generic.List<AttachmentInfoOfBill>(),
                Records = new ObservableCollection<RecordInfoOfPayment>(),
                Invoices = new ObservableCollection<InvoiceInfoOfPayment>()
            };

            return entity;
        }

        /// <summary>
        /// Builds a new payment from an existing one. Supplier, bank, payment type, amount,
        /// remarks, preview totals and our-side contact fields are assigned across. Id, BillNo and
        /// PaymentDate are not, so the copy has no bill number and carries the current time set by
        /// New.
        /// </summary>
        public static PaymentrecordInfo Copy(PaymentrecordInfo info)
        {
            var entity = New();
            entity.SupplierInfo = info.SupplierInfo;
            entity.SupplierName = info.SupplierName;
            entity.BankAccount = info.BankAccount;
            entity.SupplierMobie = info.SupplierMobie;
            entity.SupplierTelCountryNo = info.SupplierTelCountryNo;
            entity.SupplierTelNo = info.SupplierTelNo;
            entity.SupplierContacterName = info.SupplierContacterName;
            entity.OpeningBank = info.OpeningBank;
            entity.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            entity.SupplierFaxNo = info.SupplierFaxNo;

            entity.PaymentType = info.PaymentType;
            entity.Amount = info.Amount;
            entity.Remarks = info.Remarks;
            entity.PreviewAmount = info.PreviewAmount;
            entity.InvoiceAmount = info.InvoiceAmount;

            entity.OurName = info.OurName;
            entity.OurContacterName = info.OurContacterName;
            entity.OurIsMr = info.OurIsMr;
            entity.OurTelCountryNo = info.OurTelCountryNo;
            entity.OurTelNo = info.OurTelNo;
            entity.OurMobie = info.OurMobie;
            entity.OurFaxCountryNo = info.OurFaxCountryNo;
            entity.OurFaxNo = info.OurFaxNo;

            //记录信息的获取
            if (info.Records != null && info.Records.Count > 0)
            {
                foreach (var record in info.Records)
                {
                    entity.Records.Add(RecordInfoOfPayment.Copy(record));
                }
            }
            else
            {
                entity.Records.Add(new RecordInfoOfPayment());
            }

            //发票信息的获取
            if (info.Invoices != null && info.Invoices.Any())
            {
                foreach (var invoice in info.Invoices)
                {
                    entity.Invoices.Add(InvoiceInfoOfPayment.Copy(invoice));
                }
            }

            //附件
            if (info.AttachmentInfos != null)
            {
                // ToList takes a snapshot of the source attachments before each one goes through
                // AttachmentInfoOfBill.Copy; a null source list leaves New's empty List in place.
                entity.AttachmentInfos = info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy).ToList();
            }

            return entity;
        }

        /// <summary>
        /// Starts a payment from a purchase order by assigning the contact and bank fields and
        /// adding a single record that points at the order. Invoices stay empty and Amount stays
        /// null.
        /// </summary>
        public static PaymentrecordInfo Copy(PurchaseOrderBillInfo info)
        {
            var entity = New();

            entity.SupplierInfo = info.SupplierInfo;
            entity.SupplierName = info.SupplierName;
            entity.BankAccount = info.BankAccount;
            entity.SupplierMobie = info.SupplierMobie;
            entity.SupplierTelCountryNo = info.SupplierTelCountryNo;
            entity.SupplierTelNo = info.SupplierTelNo;
            entity.SupplierContacterName = info.SupplierContacterName;
            entity.OpeningBank = info.OpeningBank;
            entity.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            entity.SupplierFaxNo = info.SupplierFaxNo;

            entity.OurName = info.OurName;
            entity.OurContacterName = info.OurContacterName;
            entity.OurIsMr = info.OurIsMr;
            entity.OurTelCountryNo = info.OurTelCountryNo;
            entity.OurTelNo = info.OurTelNo;
            entity.OurMobie = info.OurMobie;
            entity.OurFaxCountryNo = info.OurFaxCountryNo;
            entity.OurFaxNo = info.OurFaxNo;

            // The record carries the order's BillNo and CustomBillNo, and its Amount is the
            // order's AggregateAmount after Round.Amount.
            var record = new RecordInfoOfPayment
                {
                    BillNo = info.BillNo,
                    Amount = Round.Amount(info.AggregateAmount),
                    CustomBillNo = info.CustomBillNo
                };
            entity.Records.Add(record);

            return entity;
        }

        /// <summary>
        /// Starts a payment from an invoice bill. BankAccount and OpeningBank are read from
        /// info.SupplierInfo, not from the invoice's own fields, so a null SupplierInfo throws
        /// here.
        /// </summary>
        public static PaymentrecordInfo Copy(InvoiceBillInfo info)
        {
            var entity = New();

            entity.SupplierInfo = info.SupplierInfo;
            entity.SupplierName = info.SupplierName;
            entity.BankAccount = info.SupplierInfo.BankAccount;
            entity.SupplierMobie = info.SupplierMobie;
            entity.SupplierTelCountryNo = info.SupplierTelCountryNo;
            entity.SupplierTelNo = info.SupplierTelNo;
            entity.SupplierContacterName = info.SupplierContacterName;
            entity.OpeningBank = info.SupplierInfo.OpeningBank;
            entity.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            entity.SupplierFaxNo = info.SupplierFaxNo;

            entity.OurName = info.OurName;
            entity.OurContacterName = info.OurContacterName;
            entity.OurIsMr = info.OurIsMr;
            entity.OurTelCountryNo = info.OurTelCountryNo;
            entity.OurTelNo = info.OurTelNo;
            entity.OurMobie = info.OurMobie;
            entity.OurFaxCountryNo = info.OurFaxCountryNo;
            entity.OurFaxNo = info.OurFaxNo;

            // Records and Invoices are replaced with plain List instances, so unlike New's
            // collections they raise no collection-changed events.
            entity.Records = new List<RecordInfoOfPayment>();
            entity.Invoices = new List<InvoiceInfoOfPayment>();

            // Only the first entry's BillNo is tested. If it passes, every entry, including later
            // ones with no BillNo, becomes a record whose Amount is that entry's DiffrenceAmount;
            // otherwise one blank record is added.
            if (info.BillInfoOfInvoices != null && info.BillInfoOfInvoices.Any() && info.BillInfoOfInvoices[0].BillNo.IsNotNullOrEmpty())
            {
                foreach (var record in info.BillInfoOfInvoices)
                {
                    entity.Records.Add(new RecordInfoOfPayment
                        {
                            BillNo = record.BillNo,
                            Amount = record.DiffrenceAmount,
                            CustomBillNo = record.CustomBillNo
                        });
                }
            }
            else
            {
                entity.Records.Add(new RecordInfoOfPayment());
            }

            // The invoice always becomes the payment's single invoice entry, whichever record
            // branch ran.
            entity.Invoices.Add(InvoiceInfoOfPayment.Copy(info));

            return entity;
        }

    }
}
