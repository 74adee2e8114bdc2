/*
 * Declares the shapes Json.NET fills from service replies. These are a code with a business error
 * message, a key and value pair, a work history entry, and address list and detail responses that
 * carry DeliveryAddress objects under the data field.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 接口返回值
    /// </summary>
    public class QuabevoReturnedInfo
    {
        /// <summary>是否成功</summary>
        [JsonProperty("code")]
        public string Code { get; set; }
        /// <summary>错误返回消息</summary>
        [JsonProperty("businessError")]
        public string BusinessError { get; set; }
    }

    /// <summary>
    /// 接口key value对用类
    /// </summary>
    public class QuabevoPair
    {
        /// <summary>Key</summary>
        [JsonProperty("key")]
        public string Key { get; set; }

        /// <summary>Value</summary>
        [JsonProperty("value")]
        public object Value { get; set; }

        /// <summary>
        /// There is no parameterless constructor, so Json.NET builds a pair by matching the key and
        /// value fields to these parameters. Value is an object, so its runtime type decides how it
        /// is written out.
        /// </summary>
        public QuabevoPair(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public static QuabevoPair New(string key, object value)
        {
            return new QuabevoPair(key, value);
        }
    }

    /// <summary>
    /// CreateDate is nullable, so a missing or null createDate stays null.
    /// </summary>
    public class QuabevoWorkHistoryReturnedInfo
    {
        /// <summary>错误返回消息</summary>
        [JsonProperty("businessError")]
        public string BusinessError { get; set; }

        /// <summary>创建时间</summary>
        [JsonProperty("createDate")]
        public DateTime? CreateDate { get; set; }
    }

    public class QuabevoAddressListResponse : QuabevoResponseInfoBase
    {
        /// <summary>地址类</summary>
        [JsonProperty("data")]
        public IList<DeliveryAddress> Infos { get; set; }
    }

    public class QuabevoAddressDetailResponse : QuabevoResponseInfoBase
    {
        /// <summary>地址详细类</summary>
        [JsonProperty("data")]
        public DeliveryAddress Info { get; set; }
    }
}
