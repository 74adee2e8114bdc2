/*
 * One dated row of revenue and expenditure totals, with the date kept as a string.
 */
namespace Quabevo.Data.Entity.ReportInfo
{
    public class RevenueAndExpenditureInfo
    {
        #region NotifyProperty

        public string Date { get; set; }

        public decimal Revenue { get; set; }

        public decimal Expenditure { get; set; }

        #endregion
    }
}
