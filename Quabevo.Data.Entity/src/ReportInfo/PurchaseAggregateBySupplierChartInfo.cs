/*
 * Chart row holding one supplier's purchase amount for one month. The static Copy builds a new row
 * with the same four values.
 */
namespace Quabevo.Data.Entity.ReportInfo
{
    public class PurchaseAggregateBySupplierChartInfo
    {
        #region NotifyProperty

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupplierNo { get; set; }

        public string SupplierName { get; set; }

        public string PurchaseMonth { get; set; }

        public decimal Amount { get; set; }
        #endregion


        /// <summary>
        /// Copies field by field into a new row; a null info throws NullReferenceException.
        /// </summary>
        public static PurchaseAggregateBySupplierChartInfo Copy(PurchaseAggregateBySupplierChartInfo info)
        {
            var result = new PurchaseAggregateBySupplierChartInfo
            {
                SupplierNo = info.SupplierNo,
                SupplierName = info.SupplierName,
                Amount = info.Amount,
                PurchaseMonth = info.PurchaseMonth
            };
            return result;
        }

    }
}
