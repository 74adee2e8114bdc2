/*
 * Price trend row: a product report row plus entry date, quantity, unit price and project name,
 * all kept as strings.
 */
using System;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class PurchaseEnterwarehousePriceTrendBasicInfo : ProdReportInfo
    {
        #region NotifyProperty

        
        public string EnterDate { get; set; }

        
        public string EnterQuantity { get; set; }

        
        public string UnitPrice { get; set; }

        
        public string ProjectName { get; set; }


        #endregion
    }
}
