/*
 * Maps a supplier search reply, using the status fields of QuabevoResponseInfoBase plus a "list"
 * array of supplier entries.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 从Abiz查找供应商结果
    /// </summary>
    public class QuabevoSupplierResult : QuabevoResponseInfoBase {
        /// <summary>
        /// 返回的对象数组
        /// </summary>
        [JsonProperty("list")]
        public IList<QuabevoListSupplierInfo> Infos { get; set; }
    }

    /// <summary>
    /// Abiz中记录的供应商基本信息
    /// </summary>
    public class QuabevoListSupplierInfo {
        [JsonProperty("loginName")]
        public string UserName { get; set; }

        [JsonProperty("name")]
        public string SupplierName { get; set; }

        [JsonProperty("contacterName")]
        public string SupplierContacterName { get; set; }

        /// <summary>
        /// Filled from "contacterMobile", so it holds the contact's mobile number despite the Phone
        /// name.
        /// </summary>
        [JsonProperty("contacterMobile")]
        public string SupplierContacterPhone { get; set; }
    }
}
