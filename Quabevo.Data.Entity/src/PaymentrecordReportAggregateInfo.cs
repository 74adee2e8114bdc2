using Quabevo.Core.Infrastructure;
using System;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Summary of payment plans, actual payments and invoices.
    /// </summary>
    [Serializable]
    public class PaymentrecordReportAggregateInfo : BaseReportInfo
    {
        /// <summary>
        /// 计划数
        /// </summary>
        public int PaymentrecordCount { get; set; }

        /// <summary>
        /// 计划金额
        /// </summary>
        public double? Amount { get; set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public double PayedAmount { get; set; }
        /// <summary>
        /// Backing field, so every non-null difference is stored rounded to two decimals.
        /// </summary>
        private double? _differenceAmount;

        /// <summary>
        /// 差额
        /// </summary>
        public double? DifferenceAmount
        {
            get { return _differenceAmount; }
            set
            {
                // Null stays null, so "no difference" is not shown as 0; other values are rounded to
                // two decimals by Math.Round's default to-even rule, applied to the double as stored
                // in binary.
                if (value != null)
                {
                    _differenceAmount = Math.Round(value.Value, 2);
                }
                else
                { _differenceAmount = null; }
            }
        }

        /// <summary>
        /// 发票数
        /// </summary>
        public int InvoiceBillCount { get; set; }

        /// <summary>
        /// 发票金额
        /// </summary>
        public double InvoiceAmount { get; set; }

        public double InvoiceOrderAmount { get; set; }

        /// <summary>
        /// 差额
        /// </summary>
        public double InvoiceDifferenceAmount { get; set; }
 
    }

}
