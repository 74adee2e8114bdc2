/*
 * Holds a purchase invoice bill linked to one purchase order. Its bindable properties store a
 * value and then call the base NotifyOfPropertyChange. The parameterless constructor dates the
 * invoice today. The order constructor chains to it first, then copies the order's supplier name
 * and bill number and keeps the order object. Invoice date, amount, custom number, order bill
 * number and remarks travel in JSON under camel-case names.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Core.Infrastructure.Extensions;
    using Newtonsoft.Json;
    using System;
    using System.Linq.Expressions;

    public class PurchaseInvoiceBillInfo : BillInfo
    {
        private PurchaseOrderBillInfo _fkPurchaseOrderBillInfo;
        private DateTime _invoiceDate;
        private decimal? _amount;
        private string _invoiceCustomNo;
        private string _fk_bill_no;

        public PurchaseInvoiceBillInfo()
        {
            // DateTime.Today has no time part, so an invoice created at 15:30 is dated at midnight
            // of that day.
            this.InvoiceDate = DateTime.Today;
        }

        public PurchaseInvoiceBillInfo(PurchaseOrderBillInfo orderBill) : this()
        {
            // orderBill must not be null, since this first member access would throw
            // NullReferenceException. SupplierName is taken as the string it holds now, so
            // renaming the order's supplier later does not change this invoice.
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

        [JsonProperty("invoiceDate")]
        public DateTime InvoiceDate
        {
            get
            {
                return this._invoiceDate;
            }
            set
            {
                this._invoiceDate = value;
                base.NotifyOfPropertyChange<DateTime>(() => this.InvoiceDate);
            }
        }

        /// <summary>
        /// Null means no amount has been entered yet, and a new invoice starts that way.
        /// </summary>
        [JsonProperty("amount")]
        public decimal? Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
                base.NotifyOfPropertyChange<decimal?>(() => this.Amount);
            }
        }

        [JsonProperty("invoiceCustomNo")]
        public string InvoiceCustomNo
        {
            get
            {
                return this._invoiceCustomNo;
            }
            set
            {
                this._invoiceCustomNo = value;
                base.NotifyOfPropertyChange<string>(() => this.InvoiceCustomNo);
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
                // Stores through the base property, then notifies under this override's name; JSON
                // uses remarks here, while purchase orders send the same base value as
                // contractTerms.
                base.Remarks = value;
                base.NotifyOfPropertyChange<string>(() => this.Remarks);
            }
        }
    }
}
