/*
 * Exposes the read-mode enter-warehouse bill detail view under its separate read-only interface,
 * adding no behaviour and passing the repository straight to its base.
 */
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;

namespace Quabevo.Module.WarehouseBill.ViewModels
{
    internal class OnlyReadEnterWarehouseBillDetailViewModel : ReadEnterWarehouseBillDetailViewModel,
        IOnlyReadEnterWarehouseBillDetailViewModel
    {
        public OnlyReadEnterWarehouseBillDetailViewModel(IWarehouseBillRepository repository)
            : base(repository)
        {
        }
    }
}
