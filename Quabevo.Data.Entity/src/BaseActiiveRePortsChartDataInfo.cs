/*
 * Serializable base for chart points, holding supplier, product and project names as plain
 * auto-properties with no notification.
 */
using System;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class BaseActiiveRePortsChartDataInfo
    {
        #region NotifyProperty

        
        public string SupplierName { get; set; }



        
        public string ProdName { get; set; }

        
        public string ProjectName { get; set; }


        #endregion
    }

}
