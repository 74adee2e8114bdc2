using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.Module.Interface.PurchaseRequisition.ViewModels
{
    /// <summary>
    /// 请购单列表。
    /// </summary>
    public interface IPurchaseRequisitionBillListManagerViewModel : IListManagerViewModel
    {
        void Import(string importType, ScreenViewModel fromScreen = null);
    }
}
