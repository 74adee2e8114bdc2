/*
 * Warehouse info list manager that adds NotifyAll, PopUpMessage and a settable InfosCount to
 * IListManagerViewModel.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.WarehouseBill
{
    public interface IWarehouseInfoListManagerViewModel : IListManagerViewModel
    {
        void NotifyAll();
        void PopUpMessage(string msg);
        int InfosCount { get; set; }
    }
}
