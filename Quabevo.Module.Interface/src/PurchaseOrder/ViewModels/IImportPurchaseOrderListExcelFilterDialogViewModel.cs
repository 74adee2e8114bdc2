using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 订单导入。
    /// </summary>
    public interface IImportPurchaseOrderListExcelFilterDialogViewModel : IScreenViewModel
    {
    }
}
