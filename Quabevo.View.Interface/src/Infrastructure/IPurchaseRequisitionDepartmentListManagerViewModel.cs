/*
 * List manager marker for requisition departments; adds nothing to IListManagerViewModel.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Infrastructure
{
    public interface IPurchaseRequisitionDepartmentListManagerViewModel : IListManagerViewModel
    {
    }
}
