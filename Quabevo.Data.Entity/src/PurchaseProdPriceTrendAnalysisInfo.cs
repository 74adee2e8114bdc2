/*
 * Response and row types for a purchase price trend report. The response carries detail rows under
 * "data", the product list under "prodNames" and chart points under "prodPrices". Each row, a
 * ProdReportInfo, adds the purchase date and bill number plus the highest, lowest and newest
 * purchase figures.
 */
using Quabevo.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoPurchaseProdPriceTrendAnalysisInfoResponse : QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<PurchaseProdPriceTrendAnalysisInfo> Infos { get; set; }

        [JsonProperty(PropertyName = "prodNames")]
        public List<ProdReportInfo> ProdNames { get; set; }

        [JsonProperty(PropertyName = "prodPrices")]
        public List<QuabevoPurchaseProdPriceTrendChartInfo> ProdPrices { get; set; }
    }

    [Serializable]
    public class PurchaseProdPriceTrendAnalysisInfo: ProdReportInfo
    {
        /// <summary>
        /// The date stays the raw "purchaseOrderDate" string, and BillNo takes "displayBillNo".
        /// </summary>
        [JsonProperty(PropertyName = "purchaseOrderDate")]
        public string Date { get; set; }
        [JsonProperty(PropertyName = "displayBillNo")]
        public string BillNo { get; set; }

        /// <summary>
        /// UnitPrice is a double while the Max, Min and Newest prices below are decimals, so
        /// comparing them needs an explicit conversion. UnitPrice and ProjectName have no attribute
        /// and bind by their own names.
        /// </summary>
        public double UnitPrice { get; set; }

        public string ProjectName { get; set; }

        // The highest, lowest and newest purchase of the product in the period (the price trend report's columns).
        public string MaxSupplierName { get; set; }
        public decimal MaxQuantity { get; set; }
        public decimal MaxUnitPrice { get; set; }
        public decimal MaxAmount { get; set; }
        public string MinSupplierName { get; set; }
        public decimal MinQuantity { get; set; }
        public decimal MinUnitPrice { get; set; }
        public decimal MinAmount { get; set; }
        public string NewestSupplierName { get; set; }
        public decimal NewestQuantity { get; set; }
        public decimal NewestUnitPrice { get; set; }
        public decimal NewestAmount { get; set; }
    }
}
