/*
 * Response that deserializes its data array into a list of SysAdminParameter entries, alongside
 * the members of QuabevoResponseInfoBase.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;
using System.Collections.Generic;
namespace Quabevo.Data.Entity.SystemAdminParam
{
    public class QuabevoSysAdminParameterListResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 获取或设置 SysAdminParameter 参数数据列表对象.
        /// </summary>
        /// <value>参数数据列表对象对象.</value>
        [JsonProperty("data")]
        public IList<SysAdminParameter> Infos { get; set; }
    }
}
