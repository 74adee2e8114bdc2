/*
 * List manager contract for EnterWarehouseBillInfo records, adding reload, project search setup,
 * closing a bill's detail view and deletion with a required completion callback.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity.Warehouse;
using System;

namespace Quabevo.View.Interface.WarehouseBill
{
    public interface IEnterWarehouseBillListManagerViewModel : IListManagerViewModel
    {
        void RetryLoadData();
        void InitSearchProject();
        void CloseDetailViewModel(EnterWarehouseBillInfo billInfo);
        void Delete(EnterWarehouseBillInfo info, Action completedAction);
    }
}
