/*
 * Builds the JSON form of a purchase order bill from a PurchaseOrderBillInfo through Convert,
 * which formats both dates as yyyy-MM-dd, counts whole days left until delivery, maps the
 * localized delivery status text to 0 or 1 and fixes Type at 6. The caller supplies the database
 * identifier, user id and reminder days, which pass through unchanged.
 */
using System;
using Newtonsoft.Json;
using Quabevo.Core.WPF.Common.LanguageEx;

namespace Quabevo.Data.Entity.QuabevoInfo.PurchaseOrderInfo
{
    public class QuabevoUploadPurchaseOrderBillInfo
    {
        [JsonProperty("userId")]
        public long UserId { get; set; }

        [JsonProperty("billNo")]
        public string BillNo { get; set; }

        [JsonProperty("billNoDisplay")]
        public string CustomBillNo { get; set; }

        [JsonProperty("dbGuid")]
        public string DbGuid { get; set; }

        [JsonProperty("purchaseOrderDate")]
        public string PurchaseOrderDate { get; set; }

        [JsonProperty("deliveryDeadlineDate")]
        public string DeliveryDeadlineDate { get; set; }

        [JsonProperty("prodAbstract")]
        public string ProdAbstract { get; set; }

        /// <summary>
        /// 未交货 0 已交货 1或者0
        /// </summary>
        [JsonProperty("prodStatus")]
        public int ProdStatus { get; set; }

        /// <summary>
        /// 距离交货截至日期
        /// </summary>
        [JsonProperty("leftDays")]
        public int LeftDays { get; set; }

        /// <summary>
        /// 1 已读，2 未读
        /// </summary>
        [JsonProperty("readFlag")]
        public int ReadFlag { get; set; }

        /// <summary>
        /// 0 没有提前提醒，大于0的表示提前 days 天提醒
        /// </summary>
        [JsonProperty("remindDays")]
        public long RemindDays { get; set; }

        [JsonProperty("type")]
        public int Type { get; set; }

        public static QuabevoUploadPurchaseOrderBillInfo Convert(PurchaseOrderBillInfo info, string strDbGuid, long userId,long remindDays)
        {
            // Both dates are cut to midnight by formatting and reparsing, so the difference is
            // whole days: a deadline three days ahead gives 3 at any time of day, and one that was
            // yesterday gives -1. DeliveryDeadlineDate must have a value or .Value throws.
            int leftDays = System.Convert.ToInt32(Math.Floor((DateTime.Parse(info.DeliveryDeadlineDate.Value.ToString("yyyy-MM-dd 00:00:00")) - DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"))).TotalDays));

            // Text matching AllDelivered or PartDelivered through LanguageReader gives 1;
            // NoDelivered or any unmatched text leaves 0.
            int prodStatusValue = 0;
            if (info.ProdStatus == LanguageReader.GetValue("AllDelivered"))
            {
                prodStatusValue = 1;
            }
            else if (info.ProdStatus == LanguageReader.GetValue("NoDelivered"))
            {
                prodStatusValue = 0;
            }
            else if (info.ProdStatus == LanguageReader.GetValue("PartDelivered"))
            {
                prodStatusValue = 1;
            }

            // PurchaseOrderDate must also have a value; fields such as ReadFlag are not set here
            // and keep 0.
            var oRtn = new QuabevoUploadPurchaseOrderBillInfo
            {
                UserId = userId,
                BillNo = info.BillNo,
                CustomBillNo = info.BillCustomNo,
                DbGuid = strDbGuid,
                DeliveryDeadlineDate = info.DeliveryDeadlineDate.Value.ToString("yyyy-MM-dd"),
                LeftDays = leftDays,
                ProdStatus = prodStatusValue,
                PurchaseOrderDate = info.PurchaseOrderDate.Value.ToString("yyyy-MM-dd"),
                Type = 6,
                RemindDays = remindDays
            };
            return oRtn;
        }
    }
}
