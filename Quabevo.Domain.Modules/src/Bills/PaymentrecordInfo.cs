/*
 * Models a supplier payment record with its payment date, method, amounts, supplier and own-side
 * contact details, and lists of per-bill payment lines (Records), invoices and attachments. New
 * supplies the defaults every record starts from, and both Copy overloads call New before filling
 * in fields. One overload duplicates an existing payment record together with its child lists. The
 * other turns a purchase order into a payment with a single line that carries the order's bill
 * number and total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Quabevo.Core.Common.Attributes;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Modules;
namespace Quabevo.Domain.Modules.Bills
{
    [Serializable]
    public class PaymentrecordInfo : BillInfo
    {

        private DateTime _paymentDate;
        [LabelizedName("付款日期")]
        public virtual DateTime PaymentDate
        {
            get { return _paymentDate; }
            set { _paymentDate = value; NotifyOfPropertyChange(() => PaymentDate); }
        }

        private string _paymentType;
        [LabelizedName("付款方式")]
        public virtual string PaymentType
        {
            get { return _paymentType; }
            set { _paymentType = value; NotifyOfPropertyChange(() => PaymentType); }
        }

        private IList<RecordInfoOfPayment> _bills;
        [LabelizedName("付款记录信息")]
        public virtual IList<RecordInfoOfPayment> Records
        {
			get { return _bills; }
			set { _bills = value; NotifyOfPropertyChange(() => Records); }
        }

        private IList<InvoiceInfoOfPayment> _invoices;
        [LabelizedName("付款发票信息")]
        public virtual IList<InvoiceInfoOfPayment> Invoices
        {
			get { return _invoices; }
			set { _invoices = value; NotifyOfPropertyChange(() => Invoices); }
        }

        private double? _amount;
        [LabelizedName("付款金额")]
        public virtual double? Amount
        {
            get { return _amount; }
            set { _amount = value; NotifyOfPropertyChange(() => Amount); }
        }

        private string _supplierNo;
        [LabelizedName("供应商编号")]
        public virtual string SupplierNo
        {
            get { return _supplierNo; }
            set { _supplierNo = value; NotifyOfPropertyChange(() => SupplierNo); }
        }

        private double? _previewAmount;
        [LabelizedName("预付款金额")]
        public virtual double? PreviewAmount
        {
            get { return _previewAmount; }
            set { _previewAmount = value; NotifyOfPropertyChange(() => PreviewAmount); }
        }

        private double? _invoiceAmount;
        [LabelizedName("发票总金额")]
        public virtual double? InvoiceAmount
        {
            get { return _invoiceAmount; }
            set { _invoiceAmount = value; NotifyOfPropertyChange(() => InvoiceAmount); }
        }



        /// <summary>
        /// Appends 先生 when OurIsMr is true and 女士 otherwise, with a space before it, so a contact
        /// name "A" yields "A 先生" or "A 女士", and a null name yields only the space and title.
        /// </summary>
        public virtual string OurFormatContacterName { get { return this.OurContacterName + (this.OurIsMr ? " 先生" : " 女士"); } }


        public static PaymentrecordInfo New()
        {
            // Both lists are ObservableCollection instances, so additions raise collection-change
            // events, and the Copy methods rely on them being non-null when they call Add.
            // PaymentDate is stamped with the current local time, and both auxiliary amounts start
            // at zero rather than null.
            var newInfo = new PaymentrecordInfo
            {
                PaymentDate = DateTime.Now,
                PreviewAmount = 0d,
                InvoiceAmount = 0d,
                AttachmentInfos = new List<AttachmentInfoOfBill>(),
                Records = new ObservableCollection<RecordInfoOfPayment>(),
                Invoices = new ObservableCollection<InvoiceInfoOfPayment>()
            };

            return newInfo;
        }

        public static PaymentrecordInfo Copy(PaymentrecordInfo info)
        {
            // Because the copy starts from New, it gets a fresh PaymentDate instead of the
            // source's date, and SupplierNo is left unset.
            var newInfo = PaymentrecordInfo.New();
            newInfo.SupplierInfo = info.SupplierInfo;
            newInfo.SupplierName = info.SupplierName;
            newInfo.BankAccount = info.BankAccount;
			newInfo.SupplierMobie = info.SupplierMobie;
			newInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
			newInfo.SupplierTelNo = info.SupplierTelNo;
			newInfo.SupplierContacterName = info.SupplierContacterName;
			newInfo.OpeningBank = info.OpeningBank;
			newInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
			newInfo.SupplierFaxNo = info.SupplierFaxNo;
            newInfo.PaymentType = info.PaymentType;
            newInfo.Amount = info.Amount;
            newInfo.Remarks = info.Remarks;
            newInfo.PreviewAmount = info.PreviewAmount;
            newInfo.InvoiceAmount = info.InvoiceAmount;
			newInfo.OurName =info.OurName;
			newInfo.OurContacterName = info.OurContacterName;
			newInfo.OurIsMr = info.OurIsMr;
			newInfo.OurTelCountryNo = info.OurTelCountryNo;
			newInfo.OurTelNo = info.OurTelNo;
			newInfo.OurMobie = info.OurMobie;
			newInfo.OurFaxCountryNo = info.OurFaxCountryNo;
			newInfo.OurFaxNo = info.OurFaxNo;


            // 付款记录列表.
            if (info.Records != null && info.Records.Count > 0)
            {
                foreach (var recordInfo in info.Records)
                {
                    // Each line is rebuilt through RecordInfoOfPayment.Copy, so the new record
                    // holds its own line objects rather than the source's.
                    newInfo.Records.Add(RecordInfoOfPayment.Copy(recordInfo));
                }
            }
            else
            {
                // A source with a null or empty record list still yields a copy with one blank
                // line whose CurrentAmount is zero, so the copy always has at least one line.
                newInfo.Records.Add(RecordInfoOfPayment.New());
            }

            // 付款发票列表.
            if (info.Invoices != null && info.Invoices.Any())
            {
                foreach (var invoice in info.Invoices)
                {
                    // Unlike records, a null or empty invoice list stays empty, and each copied
                    // invoice has its received date cleared.
                    newInfo.Invoices.Add(InvoiceInfoOfPayment.Copy(invoice));
                }
            }

            // 附件列表.
            if (info.AttachmentInfos != null)
                newInfo.AttachmentInfos = info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy).ToList();

            // Attachments were copied item by item from a snapshot of the source list. When the
            // source list is null, the empty list from New is kept.
            return newInfo;
        }


        /// <summary>
        /// 采购订单转换成付款记录.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static PaymentrecordInfo Copy(PurchaseOrderBillInfo info)
        {
            // Only supplier and own-side contact details come from the order. Amount stays null,
            // and PreviewAmount and InvoiceAmount keep New's zero.
            var newInfo = PaymentrecordInfo.New();
            newInfo.SupplierInfo = info.SupplierInfo;
            newInfo.SupplierName = info.SupplierName;
            newInfo.BankAccount = info.BankAccount;
            newInfo.SupplierMobie = info.SupplierMobie;
            newInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
            newInfo.SupplierTelNo = info.SupplierTelNo;
            newInfo.SupplierContacterName = info.SupplierContacterName;
            newInfo.OpeningBank = info.OpeningBank;
            newInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            newInfo.SupplierFaxNo = info.SupplierFaxNo;
            newInfo.OurName = info.OurName;
            newInfo.OurContacterName = info.OurContacterName;
            newInfo.OurIsMr = info.OurIsMr;
            newInfo.OurTelCountryNo = info.OurTelCountryNo;
            newInfo.OurTelNo = info.OurTelNo;
            newInfo.OurMobie = info.OurMobie;
            newInfo.OurFaxCountryNo = info.OurFaxCountryNo;
            newInfo.OurFaxNo = info.OurFaxNo;

            // This line is built directly rather than through RecordInfoOfPayment.New, so its
            // CurrentAmount is null. DiffrenceAmount treats that as zero, so an order totalling
            // 1200 gives a line with Amount 1200 and a difference of 1200.
            var addInfo = new RecordInfoOfPayment
            {
                BillNo = info.BillNo,
                Amount = (double)info.AggregateAmount,
                CustomBillNo = info.CustomBillNo,
            };
            // Records comes from New and is empty here, so this is the record's only line.
            newInfo.Records.Add(addInfo);

            return newInfo;
        }






    }
}
