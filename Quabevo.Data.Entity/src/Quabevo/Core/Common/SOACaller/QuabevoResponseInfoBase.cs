/*
 * Base shape for service replies, where JSON fields retCode and retMsg fill the code and message.
 */
using Newtonsoft.Json;

namespace Quabevo.Core.Common.SOACaller
{
    public class QuabevoResponseInfoBase
    {
        //反序列化时JsonProperty关联对应的字段
        [JsonProperty("retCode")]
        public string ReturnCode { set; get; }
        //属性忽略
        [JsonIgnore]
        public bool IsSuccessful
        {
            get
            {
                // A ReturnCode of "1" gives true; null, "0" or "abc" leave intTemp at 0 and give
                // false.
                int intTemp;
                int.TryParse(ReturnCode, out intTemp);
                return 1 == intTemp;
            }
        }
        //反序列化时JsonProperty关联对应的字段
        [JsonProperty("retMsg")]
        public string ErrMsg { set; get; }
    }
}
