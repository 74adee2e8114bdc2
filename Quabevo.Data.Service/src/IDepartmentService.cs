/*
 * Declares the department service: listing with an optional [无] entry, mirror lookup by id,
 * duplicate-name check and save.
 */
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    using Quabevo.Core.AOP;
    using Entity;

    public interface IDepartmentService : Interface.ICommonHandler<Department>
    {
        /// <summary>
        /// 获取所有部门，不包括演示数据，如果不是演示模式，那么不显示删除的部门
        /// </summary>
        /// <param name="includeNone">是否包含[无]</param>
        /// <returns></returns>
        List<Department> GetDepartments(bool includeNone = true);

        Department GetMirror(long id);

        bool IsNameSame(Department info);
        void Save(Department item);
    }
}
