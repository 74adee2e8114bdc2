/*
 * Holds the per-bill history rows shown for a product: purchase orders, receipts, returns and
 * general warehouse bills. Each row type implements IProdBillHis and stores nullable date, price,
 * quantity and amount values as given. Each IsDemo getter, and SupplierIsDemo on WareHouseHis,
 * turns null into false. Every type except WareHouseHis has a static New factory that only copies
 * its arguments.
 */
using Quabevo.Data.Entity;
using System;

namespace Quabevo.View.Product.ViewModels
{
    /// <summary>
    /// Purchase order row. Besides the shared fields, it keeps the customer's bill number, the
    /// delivery deadline and a product status string.
    /// </summary>
    public class PurchaseOrderHis : IProdBillHis
    {
        public SupplierInfo SupplierInfo { get; set; }

        public DateTime? PurchaseOrderDate { get; set; }

        public string BillNo { get; set; }

        public string CustomBillNo { get; set; }

        public DateTime? DeliveryDeadlineDate { get; set; }

        private bool? _isDemo;
        public bool? IsDemo
        {
            get
            {
                // Reading never gives null even though the type is bool?. A stored null reads as
                // false, and true or false read unchanged.
                return _isDemo == null ? false : _isDemo;
            }
            set
            {
                _isDemo = value;
            }
        }

        /// <summary>
        /// Price, quantity, deduction and amount are stored separately, and nothing here derives
        /// Amount from UnitPrice times Quantity. Quantity is a double while the money values are
        /// decimal.
        /// </summary>
        public decimal? UnitPrice { get; set; }

        public double? Quantity { get; set; }

        public decimal? DeductAmount { get; set; }

        public decimal? Amount { get; set; }

        public string ProdStatus { get; set; }

        /// <summary>
        /// Plain factory that does no checks. A null isDemo is stored as null but reads back as
        /// false.
        /// </summary>
        public static PurchaseOrderHis New(
            SupplierInfo supplierInfo,
            DateTime? purchaseOrderDate,
             string billNo,
              string customBillNo,
               DateTime? deliveryDeadlineDate,
                decimal? unitPrice,
                 double? quantity,
                  decimal? deductAmount,
                   decimal? amount,
                    bool? isDemo,
            string prodStatus
            )
        {
            var info = new PurchaseOrderHis
            {
                SupplierInfo = supplierInfo,
                PurchaseOrderDate = purchaseOrderDate,
                BillNo = billNo,
                CustomBillNo = customBillNo,
                DeliveryDeadlineDate = deliveryDeadlineDate,
                UnitPrice = unitPrice,
                Quantity = quantity,
                DeductAmount = deductAmount,
                Amount = amount,
                IsDemo = isDemo,
                ProdStatus = prodStatus
            };
            return info;
        }
    }

    /// <summary>
    /// Receipt row. It has the purchase-order fields except the customer bill number, delivery
    /// deadline and status, and its date is the receive date.
    /// </summary>
    public class ReceiveHis : IProdBillHis
    {
        public SupplierInfo SupplierInfo { get; set; }

        public DateTime? ReceiverDate { get; set; }

        public string BillNo { get; set; }

        private bool? _isDemo;
        public bool? IsDemo
        {
            get
            {
                return _isDemo == null ? false : _isDemo;
            }
            set
            {
                _isDemo = value;
            }
        }

        public decimal? UnitPrice { get; set; }

        public double? Quantity { get; set; }

        public decimal? DeductAmount { get; set; }

        public decimal? Amount { get; set; }

        public static ReceiveHis New(SupplierInfo supplierInfo, DateTime? receiverDate, string billNo, decimal? unitPrice, double? quantity, decimal? deductAmount, decimal? amount, bool? isDemo)
        {
            var info = new ReceiveHis
            {
                SupplierInfo = supplierInfo,
                ReceiverDate = receiverDate,
                BillNo = billNo,
                UnitPrice = unitPrice,
                Quantity = quantity,
                DeductAmount = deductAmount,
                Amount = amount,
                IsDemo = isDemo
            };
            return info;
        }
    }

    /// <summary>
    /// Return row, shaped like ReceiveHis but dated by the return date.
    /// </summary>
    public class ReturnedHis : IProdBillHis
    {

        public SupplierInfo SupplierInfo { get; set; }

        public DateTime? ReturnedDate { get; set; }

        public string BillNo { get; set; }

        private bool? _isDemo;
        public bool? IsDemo
        {
            get
            {
                return _isDemo == null ? false : _isDemo;
            }
            set
            {
                _isDemo = value;
            }
        }

        public decimal? UnitPrice { get; set; }

        public double? Quantity { get; set; }

        public decimal? DeductAmount { get; set; }

        public decimal? Amount { get; set; }

        public static ReturnedHis New(SupplierInfo supplierInfo, DateTime? returnedDate, string billNo, decimal? unitPrice, double? quantity, decimal? deductAmount, decimal? amount, bool? isDemo)
        {
            var info = new ReturnedHis
            {
                SupplierInfo = supplierInfo,
                ReturnedDate = returnedDate,
                BillNo = billNo,
                UnitPrice = unitPrice,
                Quantity = quantity,
                DeductAmount = deductAmount,
                Amount = amount,
                IsDemo = isDemo
            };
            return info;
        }
    }

    /// <summary>
    /// General warehouse bill row that has no factory, so callers fill it with property setters.
    /// Billtype tells one kind of bill from another, and Remarks holds free text.
    /// </summary>
    public class WareHouseHis : IProdBillHis
    {
        public SupplierInfo SupplierInfo { get; set; }

        public DateTime? BillDate { get; set; }

        public string Billtype { get; set; }

        public string BillNo { get; set; }

        private bool? _isDemo;
        public bool? IsDemo
        {
            get
            {
                return _isDemo == null ? false : _isDemo;
            }
            set
            {
                _isDemo = value;
            }
        }

        /// <summary>
        /// Demo flag of the supplier, kept apart from the bill's own IsDemo and also read as false
        /// when unset.
        /// </summary>
        private bool? _supplierIsDemo;
        public bool? SupplierIsDemo
        {
            get
            {
                return _supplierIsDemo == null ? false : _supplierIsDemo;
            }
            set
            {
                _supplierIsDemo = value;
            }
        }

        /// <summary>
        /// Read-only shortcut for display. It returns "" when there is no supplier, and otherwise
        /// whatever name the supplier holds, which may be null.
        /// </summary>
        public string SupplierName
        {
            get
            {
                if (SupplierInfo == null)
                {
                    return "";
                }
                return SupplierInfo.SupplierName;
            }
        }

        public decimal? UnitPrice { get; set; }

        public double? Quantity { get; set; }

        public decimal? DeductAmount { get; set; }

        public decimal? Amount { get; set; }

        public string Remarks { get; set; }
    }
}
