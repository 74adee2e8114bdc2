/*
 * List manager contract for OutWarehouseBillInfo records, adding reload, project search setup,
 * closing a bill's detail view and deletion.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity.Warehouse;
using System;

namespace Quabevo.View.Interface.WarehouseBill
{
    public interface IOutWarehouseBillListManagerViewModel : IListManagerViewModel
    {
        void RetryLoadData();
        void InitSearchProject();
        void CloseDetailViewModel(OutWarehouseBillInfo billInfo);
        /// <summary>
        /// The completion callback defaults to null.
        /// </summary>
        void Delete(OutWarehouseBillInfo info, Action complatedAction = null);
    }
}
