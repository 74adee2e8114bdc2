/*
 * Detail view model contract that adds one method taking a project name string.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.SaleOrderBill
{
    public interface ISaleOrderBillDetailViewModel : IDetailViewModel
    {
        void InitProjectInfo(string projectName);
    }
}
