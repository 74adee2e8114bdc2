using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IPurchaseOrderBillDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// Sets the project name on the bill detail.
        /// </summary>
        void InitProjectInfo(string projectName);
    }
}
