/*
 * Holds one row of per-product order tracking figures for a supplier bill. It contains only
 * auto-properties and does no calculation, so the difference fields hold whatever the code filling
 * the row puts there.
 */
using System;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Marks the class for runtime serialization; it works because every member is a simple string
    /// or number.
    /// </summary>
    [Serializable]
    public class SupplierOrderTraceDetailInfo
    {
        public string BillNo { get; set; }

        public string SupplierName { get; set; }

        public string CustomBillNo{get;set;}

        public string ProdName { get; set; }

        public string ProdCustomNo { get; set; }

        public string DescItem { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// Quantities are decimal while all amounts are double; C# has no implicit conversion
        /// between the two, so arithmetic mixing them needs an explicit cast.
        /// </summary>
        public decimal OrderQuantity { get; set; }



        /// <summary>
        /// 产品订单金额
        /// </summary>
        public double ProdOrderAmount{get;set;}


        /// <summary>
        /// 产品合同订单入场数量
        /// </summary>
        public decimal EnterQuantity { get; set; }

        /// <summary>
        /// 产品合同订单入场金额
        /// </summary>
        public double EnterAmount { get; set; }

        /// <summary>
        /// 产品合同付款金额
        /// </summary>
        public double PaymentAmount { get; set; }

        /// <summary>
        ///产品合同订单金额
        /// </summary>
        public double OrderAmount { get; set; }

        /// <summary>
        /// 产品发票订单金额
        /// </summary>
        public double InvoiceOrderAmount { get; set; }

        /// <summary>
        /// 产品发票已收金额
        /// </summary>
        public double InvoiceAmount { get; set; }

        /// <summary>
        /// 产品已付与未付差额
        /// </summary>
        public double PayDifferenceAmount { get; set; }

        /// <summary>
        /// 产品发票与未收发票差额
        /// </summary>
        public double InvoiceDifferenceAmount { get; set; }

        /// <summary>
        /// 产品合同订单订货量与入场量差量
        /// </summary>
        public decimal EnterDifferenceQuantity { get; set; }
    }
}
