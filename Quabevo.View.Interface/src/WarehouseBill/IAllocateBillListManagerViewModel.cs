/*
 * List manager contract for AllocateBillInfo records, adding reload and a delete whose completion
 * callback defaults to null.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity.Warehouse;
using System;

namespace Quabevo.View.Interface.WarehouseBill
{
    public interface IAllocateBillListManagerViewModel : IListManagerViewModel
    {
        void RetryLoadData();
        void Delete(AllocateBillInfo info, Action complatedAction = null);
    }
}
