using Quabevo.Core.Infrastructure.Extensions;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 员工资料
    /// </summary>
    public class Employee : NotifyEntity
    {
        /// <summary>
        /// All members are virtual so derived or proxy types can override them; every setter raises
        /// change notification for binding.
        /// </summary>
        private string _department;
        /// <summary>
        /// 部门
        /// </summary>
        [JsonProperty("department")]
        public virtual string Department
        {
            get { return _department; }
            set { this._department = value; this.NotifyOfPropertyChange(() => this.Department); }
        }

        private string _employeeName;
        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty("employeeName")]
        public virtual string EmployeeName
        {
            get { return _employeeName; }
            set { _employeeName = value; NotifyOfPropertyChange(() => EmployeeName); }
        }

        private string _telNo;
        /// <summary>
        /// 电话
        /// </summary>
        [JsonProperty("telNo")]
        public virtual string TelNo
        {
            get { return _telNo; }
            set { _telNo = value; NotifyOfPropertyChange(() => TelNo); }
        }

        public override void ResetObservableCollection()
        {
        }
    }
}
