/*
 * Models a sales payment as a bindable bill tied to a sales order, matching the invoice model but
 * with a payment date instead of an invoice date and no custom number. Setters store their values
 * and raise change notifications, and the order-based constructor links the payment to its order.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class SalePaymentBillInfo : BillInfo
    {
        private SaleOrderBillInfo _fkPurchaseOrderBillInfo;
        private DateTime _paymentDate;
        private decimal? _amount;
        private string _fk_bill_no;

        /// <summary>
        /// The payment date starts as today, assigned through the property so that it raises a
        /// notification.
        /// </summary>
        public SalePaymentBillInfo()
        {
            PaymentDate = DateTime.Today;
        }

        /// <summary>
        /// Chains to the default constructor, then copies CustomerName, puts the order's BillNo in
        /// FK_BILL_NO, and holds the order object; orderBill must not be null.
        /// </summary>
        public SalePaymentBillInfo(SaleOrderBillInfo orderBill)
            : this()
        {
            CustomerName = orderBill.CustomerName;
            FK_BILL_NO = orderBill.BillNo;
            FkSaleOrderBillInfo = orderBill;
        }

        public SaleOrderBillInfo FkSaleOrderBillInfo
        {
            get { return _fkPurchaseOrderBillInfo; }
            set
            {
                _fkPurchaseOrderBillInfo = value;
                NotifyOfPropertyChange(() => FkSaleOrderBillInfo);
            }
        }

        [JsonProperty(PropertyName = "paymentDate")]
        public DateTime PaymentDate
        {
            get { return _paymentDate; }
            set
            {
                _paymentDate = value;
                NotifyOfPropertyChange(() => PaymentDate);
            }
        }

        /// <summary>
        /// Nullable, so an unset amount is kept apart from a zero payment.
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public decimal? Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                NotifyOfPropertyChange(() => Amount);
            }
        }

        [JsonProperty(PropertyName = "fkBillNo")]
        public string FK_BILL_NO
        {
            get { return _fk_bill_no; }
            set
            {
                _fk_bill_no = value;
                NotifyOfPropertyChange(() => FK_BILL_NO);
            }
        }

        /// <summary>
        /// Adds the "remarks" JSON key to the base Remarks and raises the notification after the
        /// base setter stores the value.
        /// </summary>
        [JsonProperty(PropertyName = "remarks")]
        public override string Remarks
        {
            get
            {
                return base.Remarks;
            }
            set
            {
                base.Remarks = value;
                NotifyOfPropertyChange(() => Remarks);
            }
        }
    }
}
