/*
 * Chart point: inherited supplier, product and project names plus an amount and a date string.
 */
using System;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class ActiiveRePortsChartDataInfo : BaseActiiveRePortsChartDataInfo
    {
        #region NotifyProperty

        public decimal Amount { get; set; }

        
        public string Date { get; set; }

        #endregion
    }
}
