/*
 * Holds one product line of a supplier receiving record: receipt date, bill number, product
 * identity, unit, price, received quantity, deduction, amount and a demo flag. The static New
 * factory sets every property from positional arguments. IsDemo reads false whenever it holds no
 * value.
 */
using System;

namespace Quabevo.View.Supplier.ViewModels
{
    public class ReceiveHis : ISupplierBillHis
    {
        /// <summary>
        /// Starts at false so that a record built without New still reads as non-demo.
        /// </summary>
        private Boolean? _isDemo = false;
        /// <summary>
        /// 收货时间
        /// </summary>
        public DateTime? ReceiverDate { get; set; }

        /// <summary>
        /// 收货单编号
        /// </summary>
        public String BillNo { get; set; }

        public Boolean? IsDemo
        {
            // A null assignment is kept in the field, but the getter turns it into false.
            get { return _isDemo ?? false; }
            set { _isDemo = value; }
        }

        public String ProdCustomNo { get; set; }

        /// <summary>
        /// 货品名称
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
        public Double? ActualReceivedQuantity { get; set; }

        /// <summary>
        /// 扣款
        /// </summary>
        public Decimal? DeductAmount { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public Decimal? Amount { get; set; }
        /// <summary>
        /// The argument order differs from the property order: unitPrice comes before unit. Six of
        /// the arguments are adjacent strings, so callers must match positions exactly, because a
        /// swap still compiles. Amount is stored exactly as passed. Nothing here derives it from
        /// UnitPrice, ActualReceivedQuantity or DeductAmount, so with a price of 10, a quantity of
        /// 3 and a deduction of 5, Amount is whatever the caller supplied.
        /// </summary>
        public static ReceiveHis New(DateTime? receiverDate, String billNo, string prodNo, string prodCustomNo, string prodName, string descItem, 
                                   Decimal? unitPrice,  string unit, Double? actualReceivedQuantity, Decimal? deductAmount,
                                   Decimal? amount, Boolean? isDemo)
        {
            ReceiveHis receiveInfo = new ReceiveHis
            {
                ReceiverDate = receiverDate,
                BillNo = billNo,
                ProdNo = prodNo,
                ProdCustomNo = prodCustomNo,
                ProdName = prodName,
                DescItem = descItem,
                UnitPrice = unitPrice,
                Unit = unit,
                ActualReceivedQuantity = actualReceivedQuantity,
                DeductAmount = deductAmount,
                Amount = amount,
                IsDemo = isDemo
            };
            return receiveInfo;
        }
    }
}
