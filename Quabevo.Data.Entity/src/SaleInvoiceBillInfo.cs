/*
 * Models a sales invoice as a bindable bill that can be started from a sales order and exchanged
 * as JSON. Each setter stores its value and raises a change notification. The order-based
 * constructor copies the customer and the order's bill number and keeps a reference to the order
 * object itself.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class SaleInvoiceBillInfo : BillInfo
    {
        private SaleOrderBillInfo _fkSaleOrderBillInfo;
        private DateTime _invoiceDate;
        private decimal? _amount;
        private string _invoiceCustomNo;
        private string _fk_bill_no;

        /// <summary>
        /// Defaults the invoice date to today with no time part, and sets it through the property
        /// so that a notification is raised.
        /// </summary>
        public SaleInvoiceBillInfo()
        {
            InvoiceDate = DateTime.Today;
        }

        /// <summary>
        /// Runs the default constructor first, so InvoiceDate is today; a null orderBill throws on
        /// the first line because its members are read directly.
        /// </summary>
        public SaleInvoiceBillInfo(SaleOrderBillInfo orderBill)
            : this()
        {
            CustomerName = orderBill.CustomerName;
            // Takes the order's BillNo as the foreign bill number, so it matches the linked order
            // at the time of construction.
            FK_BILL_NO = orderBill.BillNo;
            FkSaleOrderBillInfo = orderBill;
        }

        public SaleOrderBillInfo FkSaleOrderBillInfo
        {
            get { return _fkSaleOrderBillInfo; }
            set
            {
                _fkSaleOrderBillInfo = value;
                NotifyOfPropertyChange(() => FkSaleOrderBillInfo);
            }
        }

        [JsonProperty(PropertyName = "invoiceDate")]
        public DateTime InvoiceDate
        {
            get { return _invoiceDate; }
            set
            {
                _invoiceDate = value;
                NotifyOfPropertyChange(() => InvoiceDate);
            }
        }

        /// <summary>
        /// Nullable, so a missing amount stays distinct from zero.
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

        [JsonProperty(PropertyName = "invoiceCustomNo")]
        public string InvoiceCustomNo
        {
            get { return _invoiceCustomNo; }
            set
            {
                _invoiceCustomNo = value;
                NotifyOfPropertyChange(() => InvoiceCustomNo);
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
        /// Overrides the base Remarks only to attach the "remarks" JSON key and raise a
        /// notification after the base setter stores the value.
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
