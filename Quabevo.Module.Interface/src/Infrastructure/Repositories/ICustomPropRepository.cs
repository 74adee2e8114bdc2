/*
 * Custom-property repository that lists order-bill properties, deletes a property and clears a
 * property's column in a table.
 */
using System.Collections.Generic;
using Quabevo.Domain.Infrastructure.CustomProperty;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Infrastructure.Repositories
{
    /// <summary>
    /// 自定义属性仓储。
    /// </summary>
    public interface ICustomPropRepository : IModuleRepository
    {
        IList<OrderBillCustomPropInfo> OrderBillCustomPropInfos { get; }

        /// <summary>
        /// isNeedFlush is true unless the caller passes false.
        /// </summary>
        void Delete(CustomPropInfo customPropInfo, bool isNeedFlush = true);

        /// <summary>清空表中该自定义属性列的值。</summary>
        void UpdateTableInfo(string tableName, string propValueName);
    }
}
