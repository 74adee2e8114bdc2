/*
 * Holds one employee's contact details as a bindable entity. Each property setter stores the value
 * in its backing field and then raises change notification under the property's own name. Three
 * properties carry explicit JSON names. New gives an empty instance.
 */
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
            // The field is assigned before notifying, so a listener reading Department during the
            // notification sees the new value; notification is raised even when the value is
            // unchanged.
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

        /// <summary>
        /// TelCountryNo and the properties after it have no JsonProperty attribute, so Newtonsoft
        /// serializes them under the property name as written, for example "Mobie" rather than a
        /// camel-case name.
        /// </summary>
        private string _telCountryNo;
        /// <summary>
        /// 电话区号
        /// </summary>
        public virtual string TelCountryNo
        {
            get { return _telCountryNo; }
            set { _telCountryNo = value; NotifyOfPropertyChange(() => TelCountryNo); }
        }

        private string _extNumber;
        /// <summary>
        /// 分机号
        /// </summary>
        public virtual string ExtNumber
        {
            get { return _extNumber; }
            set { _extNumber = value; NotifyOfPropertyChange(() => ExtNumber); }
        }

        private string _mobie;
        /// <summary>
        /// 手机
        /// </summary>
        public virtual string Mobie
        {
            get { return _mobie; }
            set { _mobie = value; NotifyOfPropertyChange(() => Mobie); }
        }

        private string _email;
        /// <summary>
        /// 电子邮件
        /// </summary>
        public virtual string Email
        {
            get { return _email; }
            set { _email = value; NotifyOfPropertyChange(() => Email); }
        }

        /// <summary>
        /// Defaults to false; nothing in this class keeps a single employee marked as main.
        /// </summary>
        private bool _isMain;
        /// <summary>
        /// 是否默认联系人
        /// </summary>
        public virtual bool IsMain
        {
            get { return _isMain; }
            set { _isMain = value; NotifyOfPropertyChange(() => IsMain); }
        }

        /// <summary>
        /// 新建一个员工
        /// </summary>
        public static Employee New()
        {
            // Every field is left at its default: all strings null and IsMain false.
            return new Employee();
        }

        /// <summary>
        /// Employee holds no collections, so there is nothing to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
