using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.BaseBill.Repositories;

namespace Quabevo.Module.Interface.WarehouseBill.Repositories
{
    /// <summary>
    /// 出入库单与库存仓储。
    /// </summary>
    public interface IWarehouseBillRepository : IBillRepository
    {
        /// <summary>库存物品是否被出入库单引用。</summary>
        bool CheckBillReferenced(WarehouseInfo info);

        /// <summary>负库存数量。</summary>
        long CountNegative();

        /// <summary>超出库存上限的数量。</summary>
        long CountOver();

        /// <summary>低于库存下限的数量。</summary>
        long CountUnder();
    }
}
