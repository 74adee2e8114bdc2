/*
 * Holds one product line of a supplier return record. It mirrors the receiving record, with
 * ReturnedDate in place of the receipt date and Quantity for the returned amount, and adds a
 * return reason. New sets every property except ReturnedReason from positional arguments. IsDemo
 * never reads back as null.
 */
using System;

namespace Quabevo.View.Supplier.ViewModels
{
    public class ReturnedHis : ISupplierBillHis
    {
        /// <summary>
        /// Starts at false so that an instance built without New reads as non-demo.
        /// </summary>
        private Boolean? _isDemo = false;
        /// <summary>
        /// 退货时间
        /// </summary>
        public DateTime? ReturnedDate { get; set; }

        /// <summary>
        /// 退货单编号
        /// </summary>
        public String BillNo { get; set; }

        public Boolean? IsDemo
        {
            // A stored null is reported as false.
            get { return _isDemo ?? false; }
            set { _isDemo = value; }
        }

        public String ProdCustomNo { get; set; }

        /// <summary>
        /// 物品名称
        /// </summary>
        public String ProdName { get; set; }

        /// <summary>
        /// 型号／规格
        /// </summary>
        public string DescItem { get; set; }

        /// <summary>
        /// 货品编号
        /// </summary>
        public String ProdNo { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public Decimal? UnitPrice { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public Double? Quantity { get; set; }

        /// <summary>
        /// 扣款
        /// </summary>
        public Decimal? DeductAmount { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public Decimal? Amount { get; set; }

        /// <summary>
        /// 退货原因
        /// </summary>
        public string ReturnedReason { get; set; }

        /// <summary>
        /// Like the receiving factory, unitPrice precedes unit, and the run of string arguments
        /// must match positions because swaps still compile. Amount is taken as given and not
        /// computed from the price, quantity and deduction. ReturnedReason has no parameter, so it
        /// stays null after New until someone assigns it.
        /// </summary>
        public static ReturnedHis New(DateTime? returnedDate, String billNo, string prodNo, string prodCustomNo, string prodName, string descItem,
                                   Decimal? unitPrice, string unit, Double? quantity, Decimal? deductAmount,
                                   Decimal? amount, Boolean? isDemo)
        {
            ReturnedHis returnInfo = new ReturnedHis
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
            return returnInfo;
        }
    }
}
