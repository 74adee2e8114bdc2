using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 库存列表。
    /// </summary>
    public interface IWarehouseInfoListManagerViewModel : IListManagerViewModel
    {
        void NotifyAll();

        /// <summary>按物品更新缓存的库存。</summary>
        void ModifyInfos(IList<WarehouseInfo> warehouseInfos);

        /// <summary>从列表去掉物品的库存；不给物品编号时去掉当前项。</summary>
        void DeleteFromList(string prodNo = null);

        void PopUpMessage(string msg);
    }
}
