/*
 * Holds a payment made against one purchase order, in the same shape as the purchase invoice bill:
 * bindable properties store a value and then call the base NotifyOfPropertyChange. The
 * parameterless constructor dates the payment today. The order constructor chains to it first,
 * then copies the order's supplier name and bill number into SupplierName and FK_BILL_NO and keeps
 * the order object. Payment date, amount, order bill number and remarks travel in JSON under
 * camel-case names.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Core.Infrastructure.Extensions;
    using Newtonsoft.Json;
    using System;
    using System.Linq.Expressions;

    public class PurchasePaymentBillInfo : BillInfo
    {
        private PurchaseOrderBillInfo _fkPurchaseOrderBillInfo;
        private DateTime _paymentDate;
        private decimal? _amount;
        private string _fk_bill_no;

        public PurchasePaymentBillInfo()
        {
            // DateTime.Today carries no time of day, so the payment is dated at midnight of the
            // current day.
            this.PaymentDate = DateTime.Today;
        }

        public PurchasePaymentBillInfo(PurchaseOrderBillInfo orderBill) : this()
        {
            // A null orderBill throws NullReferenceException here, and the date set by this()
            // stays as today.
            this.SupplierName = orderBill.SupplierName;
            this.FK_BILL_NO = orderBill.BillNo;
            this.FkPurchaseOrderBillInfo = orderBill;
        }

        public PurchaseOrderBillInfo FkPurchaseOrderBillInfo
        {
            get
            {
                return this._fkPurchaseOrderBillInfo;
            }
            set
            {
                this._fkPurchaseOrderBillInfo = value;
                base.NotifyOfPropertyChange<PurchaseOrderBillInfo>(() => this.FkPurchaseOrderBillInfo);
            }
        }

        [JsonProperty("paymentDate")]
        public DateTime PaymentDate
        {
            get
            {
                return this._paymentDate;
            }
            set
            {
                this._paymentDate = value;
                base.NotifyOfPropertyChange<DateTime>(() => this.PaymentDate);
            }
        }

        [JsonProperty("amount")]
        public decimal? Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                // Null means no amount has been entered; unlike the order's PayAmount, this value
                // is nullable.
                this._amount = value;
                base.NotifyOfPropertyChange<decimal?>(() => this.Amount);
            }
        }

        [JsonProperty("fkBillNo")]
        public string FK_BILL_NO
        {
            get
            {
                return this._fk_bill_no;
            }
            set
            {
                this._fk_bill_no = value;
                base.NotifyOfPropertyChange<string>(() => this.FK_BILL_NO);
            }
        }

        [JsonProperty("remarks")]
        public override string Remarks
        {
            get
            {
                return base.Remarks;
            }
            set
            {
                // Stores through the base Remarks and notifies under this override's name; JSON
                // uses remarks here, while purchase orders send the same base value as
                // contractTerms.
                base.Remarks = value;
                base.NotifyOfPropertyChange<string>(() => this.Remarks);
            }
        }
    }
}
