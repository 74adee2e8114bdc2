/*
 * A plain record of one supplier receiving-history line, holding date, bill, product, pricing and
 * amount data. The static New factory copies each argument into the matching property in one step,
 * with no checks on the values.
 */
using System;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Module.Supplier.ViewModels
{
    public class ReceiveHis : ISupplierBillHis
    {
        /// <summary>
        /// Every argument is nullable or a reference, so a caller can leave any field empty; no
        /// argument is checked before it is stored.
        /// </summary>
        public static ReceiveHis New(DateTime? receiverDate, string billNo, string prodNo, string prodCustomNo, string prodName, string descItem,
                                        decimal? unitPrice, string unit, double? actualReceivedQuantity, decimal? deductAmount, decimal? amount, bool? isDemo
                                        )
        {
            var r = new ReceiveHis()
                {
                    ReceiverDate = receiverDate,
                    BillNo = billNo,
                    ProdNo = prodNo,
                    ProdCustomNo = prodCustomNo,
                    ProdName = prodName,
                    DescItem = descItem,
                    UnitPrice=unitPrice,
                    Unit=unit,
                    ActualReceivedQuantity=actualReceivedQuantity,
                    DeductAmount=deductAmount,
                    Amount=amount,
                    IsDemo=isDemo
                };
            return r;
        }


        public System.DateTime? ReceiverDate { get; set; }
        public string BillNo { get; set; }
        private bool? _isDemo = null;
        /// <summary>
        /// The getter turns both a never-set value and an explicit null into false, so reads give
        /// true or false only, even though the type is nullable.
        /// </summary>
        public bool? IsDemo { get { return _isDemo.HasValue ? _isDemo.Value : false; } set { _isDemo = value; } }
        public string ProdCustomNo { get; set; }
        public string ProdName { get; set; }
        public string DescItem { get; set; }
        public string ProdNo { get; set; }
        public string Unit { get; set; }
        public decimal? UnitPrice { get; set; }
        public double? ActualReceivedQuantity { get; set; }
        public decimal? DeductAmount { get; set; }
        public decimal? Amount { get; set; }
    }
}
