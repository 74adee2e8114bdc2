/*
 * Chart row holding one product's purchase amount for one month, with the product's codes, name,
 * unit and description. The static Copy builds a new row holding the same seven values.
 */
namespace Quabevo.Data.Entity.ReportInfo
{
    public class PurchaseAggregateByProdChartInfo
    {
        #region NotifyProperty

        /// <summary>
        /// 商品编号(用于查询)
        /// </summary>
        public string ProdNo { get; set; }

        /// <summary>
        /// 商品显示编号
        /// </summary>
        public string ProdCustomNo { get; set; }

        public string ProdName { get; set; }

        public string Unit { get; set; }

        public string DescItem { get; set; }

        public string PurchaseMonth { get; set; }

        public decimal Amount { get; set; }
        #endregion


        /// <summary>
        /// Copies field by field into a new row; the strings are shared references, which is
        /// harmless because strings are immutable. A null info throws NullReferenceException.
        /// </summary>
        public static PurchaseAggregateByProdChartInfo Copy(PurchaseAggregateByProdChartInfo info)
        {
            var result = new PurchaseAggregateByProdChartInfo
            {
                ProdNo = info.ProdNo,
                ProdCustomNo = info.ProdCustomNo,
                ProdName = info.ProdName,
                Unit = info.Unit,
                DescItem = info.DescItem,
                Amount = info.Amount,
                PurchaseMonth = info.PurchaseMonth
            };
            return result;
        }
    }
}
