/*
 * Deserializes the data field of a serial-number settings query into CustomSerialNumSetting
 * objects, with the shared response fields coming from the base.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 自定义编号设置查询结果
    /// </summary>
    public class QuabevoCustomSerialNumSettingResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public List<CustomSerialNumSetting> Infos { get; set; }
    }
}
