/*
 * Declares the server responses for employees: a list and a single record, both under the JSON key
 * data, and the department list under departs that is needed before a new employee is created.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 员工列表
    /// </summary>
    public class QuabevoEmployeeListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<Employee> Infos { get; set; }
    }

    /// <summary>
    /// 员工详细
    /// </summary>
    public class QuabevoEmployeeDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public Employee Info { get; set; }
    }

    /// <summary>
    /// 企业员工编辑中响应
    /// </summary>
    public class QuabevoEmployeeWillNewResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 部门列表
        /// </summary>
        [JsonProperty("departs")]
        public List<Department> Departments
        { get; set; }
    }
}
