/*
 * Supplier repository for duplicate checks and group-code generation.
 */
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Supplier.Repositories
{
    /// <summary>
    /// 供应商仓储。
    /// </summary>
    public interface ISupplierRepository : IModuleRepository
    {
        /// <summary>
        /// Duplicate checks among normal suppliers: by custom number, and by the supplier as a
        /// whole.
        /// </summary>
        bool CheckIsSameCustomNoInNormal(SupplierInfo info);

        bool CheckIsSameInNormal(SupplierInfo info);

        /// <summary>按格式生成供应商分组编码。</summary>
        string GenerateGroupCode(string format);
    }
}
