/*
 * Turns one invoice bill record into a history row: New copies its receive date, invoice and bill
 * numbers, amount, contact, remarks and demo flag into settable properties. It also keeps the
 * source record in InvoiceBillInfo.
 */
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Module.Bill.Base.ViewModels;
using System;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    public class InvoiceHis
    {
        public InvoiceBillInfo InvoiceBillInfo { get; set; }
        public DateTime ReceiveDate { get; set; }
        string invoiceNo;
        public string InvoiceNo { get { return invoiceNo; } set { invoiceNo = value; } }
        string billNo;
        public string BillNo { get { return billNo; } set { billNo = value; } }
        public double? Amount { get; set; }
        public string OurContacterName { get; set; }
        public string Remarks { get; set; }
        bool? _isDemo;
        /// <summary>
        /// The getter turns an unset (null) value into false, so readers never see null even though
        /// the type allows it; the setter still stores null.
        /// </summary>
        public bool? IsDemo { get { return _isDemo ?? false; } set { _isDemo = value; } }

        public static InvoiceHis New(InvoiceBillInfo invoiceBillInfo)
        {
            // Every initializer reads from invoiceBillInfo, so a null argument throws
            // NullReferenceException.
            var ret = new InvoiceHis
            {
                InvoiceBillInfo = invoiceBillInfo,
                ReceiveDate = invoiceBillInfo.ReceiveDate,
                InvoiceNo = invoiceBillInfo.InvoiceNo,
                BillNo = invoiceBillInfo.BillNo,
                Amount = invoiceBillInfo.Amount == null ? (double?)null : (double)invoiceBillInfo.Amount,
                OurContacterName = invoiceBillInfo.OurContacterName,
                Remarks = invoiceBillInfo.Remarks,
                IsDemo = invoiceBillInfo.IsDemo
            };
            return ret;
        }
    }
}
