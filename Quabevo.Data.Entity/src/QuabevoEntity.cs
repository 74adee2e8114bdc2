/*
 * Base for the platform's JSON transfer objects: every derived request or reply carries the
 * business error text, an error dictionary and company status strings. Errors flattens that
 * dictionary into one printable string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 传输实体对象
    /// </summary>
    public class QuabevoEntity
    {

        /// <summary>
        /// 平台报错提示
        /// </summary>
        [JsonProperty("businessError")]
        public string BusinessError { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string Errors
        {
            get
            {
                if (ErrorList == null || ErrorList.Count == 0)
                {
                    return string.Empty;
                }
                // Values are joined in dictionary enumeration order, each followed by CRLF, and
                // keys are dropped, so {a:"x", b:"y"} gives "x\r\ny\r\n".
                return ErrorList.Aggregate(string.Empty, (current, errorPair) =>
                    current + (errorPair.Value + "\r\n"));
            }
        }

        /// <summary>
        /// 错误字典
        /// </summary>
        [JsonProperty("errors")]
        public IDictionary<string, string> ErrorList { get; set; }


        [JsonProperty("comStatus")]
        public string ComStatus { get; set; }

        public string BusinessFlag { get; set; }

        [JsonProperty("comInfoFullStatus")]
        public string ComInfoFullStatus { get; set; }

    }
}
