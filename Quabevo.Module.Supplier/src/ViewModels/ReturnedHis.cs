/*
 * Holds one returned-item history row for a supplier bill, exposing bill, product, price, quantity
 * and reason fields through ISupplierBillHis. The static New factory fills every field except
 * ReturnedReason, which stays null unless set afterwards.
 */
using System;

namespace Quabevo.Module.Supplier.ViewModels
{
    public class ReturnedHis : ISupplierBillHis
    {
        public DateTime? ReturnedDate { set; get; }

        public string BillNo { set; get; }

        /// <summary>
        /// The backing field stays nullable so the setter can accept null.
        /// </summary>
        private bool? _isDemo = null;

        public bool? IsDemo
        {
            set { _isDemo = value; }
            // The getter never yields null: a stored null reads back as false, while true and
            // false pass through unchanged.
            get { return (_isDemo == null) ? false : _isDemo.Value; }
        }

        public string ProdCustomNo { set; get; }

        public string ProdName { set; get; }

        public string DescItem { set; get; }

        public string ProdNo { set; get; }

        public string Unit { set; get; }

        public decimal? UnitPrice { set; get; }

        public double? Quantity { set; get; }

        public decimal? DeductAmount { set; get; }

        public decimal? Amount { set; get; }

        public string ReturnedReason { set; get; }


        /// <summary>
        /// Parameter order differs from property order, for example unitPrice comes before unit, so
        /// callers must match by position carefully.
        /// </summary>
        public static ReturnedHis New( DateTime? returnedDate, string billNo, string prodNo, string prodCustomNo, string prodName, string descItem, decimal? unitPrice, string unit, double? quantity, decimal? deductAmount, decimal? amount, bool? isDemo )
        {
            var ret = new ReturnedHis
                          {
                              ReturnedDate = returnedDate,
                              BillNo = billNo,
                              ProdNo = prodNo,
                              ProdCustomNo = prodCustomNo,
                              ProdName = prodName,
                              DescItem = descItem,
                              UnitPrice = unitPrice,
                              Unit = unit,
                              Quantity = quantity,
                              DeductAmount = deductAmount,
                              Amount = amount,
                              IsDemo = isDemo
                          };
            return ret;
        }
    }
}
