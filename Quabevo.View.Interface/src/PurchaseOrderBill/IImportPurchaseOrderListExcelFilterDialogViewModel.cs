namespace Quabevo.View.Interface.PurchaseOrderBill
{
    /// <summary>
    /// 属性过滤筛选窗口接口
    /// </summary>
    public interface IImportPurchaseOrderListExcelFilterDialogViewModel : Core.ViewModelComponent.Interfaces.IScreenViewModel
    {
        /// <summary>
        /// 加载中
        /// </summary>
        bool IsLoading { get; set; }
    }
}
