/*
 * Response shapes for the department service: a list of departments and a single department. Both
 * read the payload from the JSON "data" key.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// abiz系统的部门列表返回信息
    /// </summary>
    public class QuabevoDepartmentListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<Department> Infos { get; set; }
    }
    
    /// <summary>
    /// 获取部门详情返回
    /// </summary>
    public class QuabevoDepartmentDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public Department Info { get; set; }
    }
}
