/*
 * Holds one receiving-history record for a product bill: supplier, receive date, bill number, unit
 * price, quantity, deducted amount, amount and a demo flag. The static New factory sets every
 * property in one call.
 */
using System;
using Quabevo.Domain.Modules.Suppliers;

namespace Quabevo.Module.Product.ViewModels
{
    public class ReceiveHis : IProdBillHis
    {
        public SupplierInfo SupplierInfo
        {
            get;
            set;
        }

        public DateTime? ReceiverDate
        {
            get;
            set;
        }

        public string BillNo
        {
            get;
            set;
        }

        /// <summary>
        /// The backing field is nullable, but the getter compares it with true, so a null or false
        /// value reads back as false and the property never returns null.
        /// </summary>
        private bool? _isDemo;
        public bool? IsDemo
        {
            get { return _isDemo == true; }
            set { _isDemo = value; }
        }

        public decimal? UnitPrice
        {
            get;
            set;
        }

        public double? Quantity
        {
            get;
            set;
        }

        public decimal? DeductAmount
        {
            get;
            set;
        }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal? Amount
        {
            get;
            set;
        }

        public static ReceiveHis New(SupplierInfo supplierInfo, DateTime? receiverDate, string billNo, decimal? unitPrice, double? quantity, decimal? deductAmount,
            decimal? amount, bool? isDemo)
        {
            // IsDemo is set through its setter, so a null isDemo is stored as null but still reads
            // back as false.
            var ent = new ReceiveHis { SupplierInfo = supplierInfo, ReceiverDate = receiverDate, BillNo = billNo, UnitPrice = unitPrice, Quantity = quantity, DeductAmount = deductAmount, Amount = amount, IsDemo = isDemo };
            return ent;
        }
    }
}
