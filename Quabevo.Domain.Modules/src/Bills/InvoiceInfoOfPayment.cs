/*
 * Holds one invoice entry attached to a purchase payment: number, type, amount, tax rate, received
 * date and remarks, with each setter raising a property-change notification through NotifyEntity.
 * Copy builds a new entry from an existing one and is what PaymentrecordInfo uses when it
 * duplicates its invoice list.
 */
using System;
using Quabevo.Domain.Infrastructure;
using Quabevo.Core.Common.Attributes;


namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 采购付款单上付款发票信息.
    /// </summary>
    [Serializable]
    public class InvoiceInfoOfPayment : NotifyEntity
    {
        private string _billNo;
        private string _invoiceNo;
        private double? _amount;
        private string _remarks;
        private DateTime _makeOutDate;
        private DateTime? _receiveDate;
        private string _invoiceType;
        private int? _taxRate;

        [LabelizedName("发票号码")]
        public virtual string InvoiceNo
        {
            get { return _invoiceNo; }
            set { _invoiceNo = value; NotifyOfPropertyChange(() => InvoiceNo); }
        }

        [LabelizedName("收到日期")]
        public virtual DateTime? ReceiveDate
        {
            get { return _receiveDate; }
            set { _receiveDate = value; NotifyOfPropertyChange(() => ReceiveDate); }
        }

        [LabelizedName("发票类型")]
        public virtual string InvoiceType
        {
            get { return _invoiceType; }
            set { _invoiceType = value; NotifyOfPropertyChange(() => InvoiceType); }
        }

        [LabelizedName("金额")]
        public virtual double? Amount
        {
            get { return _amount; }
            set { _amount = value; NotifyOfPropertyChange(() => Amount); }
        }

        /// <summary>
        /// 税率.
        /// </summary>
        [LabelizedName("税率")]
		public virtual int? TaxRate
        {
			get { return _taxRate; }
			set { _taxRate = value; NotifyOfPropertyChange(() => TaxRate); }
        }

        [LabelizedName("备注")]
        public virtual string Remarks
        {
            get { return _remarks; }
            set { _remarks = value; NotifyOfPropertyChange(() => Remarks); }
        }


        /// <summary>
        /// The entry owns no collections, so there is nothing to reset here.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }


        /// <summary>
        /// Expects a non-null source. The new entry keeps the number, amount, type, tax rate,
        /// remarks and IsDemo flag, but ReceiveDate starts as null, so a duplicated invoice has to
        /// be marked received again. Each initializer assignment goes through the setters and so
        /// raises its own change notification.
        /// </summary>
        public static InvoiceInfoOfPayment Copy(InvoiceInfoOfPayment invoice)
        {
            return new InvoiceInfoOfPayment
            {
                InvoiceNo = invoice.InvoiceNo,
                Amount = invoice.Amount,
                Remarks = invoice.Remarks,
                ReceiveDate = default(DateTime?),
                InvoiceType = invoice.InvoiceType,
                TaxRate = invoice.TaxRate,
                IsDemo = invoice.IsDemo,
            };
        }

    }
}
