/*
 * Defines a department entity and its Dapper mapping to the INFRA_DEPARTMENT table, with the
 * shared id, deletion flag and timestamp columns. The name raises a change notification when set
 * and is read from or written to JSON as paramName.
 */
using DapperExtensions.Mapper;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 流程部门节点
    /// </summary>
    public class Department : NotifyEntity
    {
        
        /// <summary>
        /// 部门名称
        /// </summary>
        [JsonProperty("paramName")]
        public virtual string DepartmentName
        {
            get { return _departmentName; }
            set
            {
                _departmentName = value;
                // Raised after the field is stored, so handlers that read DepartmentName see the
                // new value.
                NotifyOfPropertyChange(() => DepartmentName);
            }
        }
        private string _departmentName;


        public override void ResetObservableCollection()
        {
        }
    }

    /// <summary>
    /// 流程部门节点的数据映射类
    /// </summary>
    public class DepartmentMapper : ClassMapper<Department>
    {
        public DepartmentMapper()
        {
            Table("INFRA_DEPARTMENT");
            // The database assigns Id on insert; SaveInfo adds when Id is 0 and updates otherwise.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            // The JSON name paramName and this column name differ, so each side keeps its own
            // spelling.
            Map(f => f.DepartmentName).Column("DepartmentName");
        }
    }
}
