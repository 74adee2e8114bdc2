/*
 * Holds one chart point per product: its name, a decimal amount and that amount's rate.
 */
using System;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 仓库品类统计图表
    /// </summary>
    [Serializable]
    public class ProductWareHouseAmoutDetailChartInfo
    {
        public string ProdName { get; set; }

        public decimal Amount { get; set; }

        public decimal Amountrate { get; set; }
    }
}
