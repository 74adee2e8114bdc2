/*
 * Response shapes for the customer service: a customer list with its count and tags, one
 * customer's details, and the tags that would appear for a new customer. Each one extends the
 * shared response base and maps JSON keys to properties.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// abiz系统的客户查询返回信息
    /// </summary>
    public class QuabevoCustomerListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("count")]
        public int Count { get; set; }
        
        [JsonProperty("data")]
        public IList<CustomerInfo> Infos { get; set; }

        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }
    }

    /// <summary>
    /// 获取客户详情返回
    /// </summary>
    public class QuabevoCustomerDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public QuabevoCustomerDetailDataResponse Data { get; set; }

        /// <summary>
        /// "data" holds an object rather than a list, so it gets its own nested type.
        /// </summary>
        public class QuabevoCustomerDetailDataResponse
        {
            /// <summary>
            /// The customer comes from the JSON key "customerV2", not from "customer".
            /// </summary>
            [JsonProperty("customerV2")]
            public CustomerInfo Info { get; set; }
     
            [JsonProperty("tag")]
            public IList<CustomPropInfo> CustomProps { get; set; }
        }
    }

    /// <summary>
    /// 获取将要出现的客户附加属性
    /// </summary>
    public class QuabevoCustomerWillNewResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<CustomPropInfo> CustomProps { get; set; }
    }
}
