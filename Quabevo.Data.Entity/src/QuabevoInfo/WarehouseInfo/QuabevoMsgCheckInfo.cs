using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.WarehouseInfo
{
    /// <summary>
    /// 消息通知
    /// </summary>
    public class QuabevoMsgCheckInfo
    {
        /// <summary>
        /// userId 权限使用的服务器id
        /// </summary>
        [JsonProperty("userId")]
        public long UserId { get; set; }

        /// <summary>
        /// Paired with UserId to identify the receiving database.
        /// </summary>
        [JsonProperty("dbGuid")]
        public string DbGuid { get; set; }

        /// <summary>
        /// 1 已读，2 未读
        /// </summary>        
        [JsonProperty("readFlag")]
        public int ReadFlag { get; set; }

        /// <summary>
        /// 任务类型 {1  询价，2  报价，3  采购申请，4  合同单，5  订单，6  采购订单，7  收货单， 8  退货单， 9  出入库 10 付款单}
        /// </summary>
        [JsonProperty("type")]
        public int Type{ get; set; }

        /// <summary>
        /// 单据创建时间yyyy-mm-dd hh24:mi:ss
        /// </summary>
        [JsonProperty("checkDate")]
        public string CheckDate { get; set; }

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="info">Api上传的实体</param>
        /// <param name="strDbGuid">数据库endpointaddee</param>
        /// <param name="userId">userId</param>
        /// <returns>转换后的实体</returns>
        public static QuabevoMsgCheckInfo Convert(TodoInfo info, string strDbGuid,long userId)
        {
            // An ignored reminder counts as read (1), otherwise unread (2); the type is always 9,
            // warehouse in and out.
            QuabevoMsgCheckInfo oRtn = new QuabevoMsgCheckInfo
            {
                UserId = userId,
                DbGuid = strDbGuid,
                ReadFlag = info.IsIgnoreRemind ? 1 : 2,
                Type = 9,
                CheckDate = info.BillKey
            };
            return oRtn;
        }
    }
}
