/*
 * Describes a purchase order bill exchanged as JSON, identified by user, bill number and database
 * identifier, with type, read flag, an unread summary kept as a string and an update time.
 */
using System;
using Newtonsoft.Json;


namespace Quabevo.Data.Entity.QuabevoInfo.PurchaseOrderInfo
{
    public class QuabevoDownloadPurchaseOrderBillInfo
    {
        [JsonProperty("userId")]
        public long UserId { get; set; }

        [JsonProperty("billNo")]
        public string BillNo { get; set; }

        [JsonProperty("dbGuid")]
        public string DbGuid { get; set; }

        [JsonProperty("type")]
        public int Type { get; set; }

        /// <summary>
        /// 1 已读，2 未读
        /// </summary>
        [JsonProperty("readFlag")]
        public int ReadFlag { get; set; }

        //已读，未读汇总
        [JsonProperty("unreadCount")]
        public string UnreadCount { get; set; }

        /// <summary>
        /// UpdatedTime is a DateTime, so the incoming value must be a parsable date.
        /// </summary>
        [JsonProperty("updatedTime")]
        public DateTime UpdatedTime { get; set; }
    }
}
