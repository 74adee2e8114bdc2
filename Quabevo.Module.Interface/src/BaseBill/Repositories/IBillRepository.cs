/*
 * Repository through which a bill is looked up by its number.
 */
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.BaseBill.Repositories
{
    /// <summary>
    /// 单据仓储：按单号取单据。
    /// </summary>
    public interface IBillRepository : IModuleRepository
    {
        /// <summary>
        /// T picks the BillInfo subtype returned.
        /// </summary>
        T GetByNo<T>(string no) where T : BillInfo;
    }
}
