/*
 * Shapes for the purchase-order delay summary read from JSON: how many days trigger an alert, the
 * delayed orders and the ignored orders. Each order carries its bill identity, dates, a numeric
 * state and the days remaining. ProdStatus turns the state into localized text and is kept out of
 * JSON.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.WPF.Common.LanguageEx;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Home
{
    public class TodoOrderSummary
    {
        [JsonProperty("alarmDays")]
        public int AlarmDays { get; set; }
        [JsonProperty("list")]
        public List<OrderDelayInfo> OrderList { get; set; }
        [JsonProperty("ignoreList")]
        public List<OrderDelayInfo> OrderIgnoreList { get; set; }
    }

    public class OrderDelayInfo : ITodoInfo
    {
        [JsonProperty("billType")]
        public string BillType { get; set; }
        
        [JsonProperty("billKey")]
        public string BillKey { get; set; }
        
        /// <summary>
        /// The JSON key "displayBillNo" fills BillCustomNo.
        /// </summary>
        [JsonProperty("displayBillNo")]
        public string BillCustomNo { get; set; }
        
        [JsonProperty("purchaseOrderDate")]
        public DateTime? PurchaseOrderDate { get; set; }
        
        [JsonIgnore]
        public string ProdStatus
        {
            get
            {
                // Only state 1 counts as completed, and any other number shows the not-completed
                // text.
                return ProdStatusInt == 1 ?
                LanguageReader.GetValue("Completed") : LanguageReader.GetValue("NoCompleted");
            }
        }
        
        [JsonProperty("state")]
        public int ProdStatusInt { get; set; }

        [JsonProperty("deliveryDeadlineDate")]
        public DateTime? DeliveryDeadlineDate { get; set; }
        
        [JsonProperty("days")]
        public int DaysRemaining { get; set; }
    }
}
