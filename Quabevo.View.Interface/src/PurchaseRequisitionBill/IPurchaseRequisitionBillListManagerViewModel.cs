using System.Windows;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.View.Interface.PurchaseRequisitionBill
{
    /// <summary>
    /// Requisition list screen contract. Import and BatchImport take importType as the plain string
    /// "Quote" or "Inquire", so a mistyped value is not caught at compile time. BatchImport adds
    /// repeatTimes to repeat the import. The fromScreen argument is optional and names the screen
    /// to return to. FilterSelectedItemChanged also accepts no event args.
    /// </summary>
    public interface IPurchaseRequisitionBillListManagerViewModel : IListManagerViewModel, IListManagerItemChange
    {
        /// <summary>
        /// 筛选条件更改
        /// </summary>
        void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null);

        /// <summary>
        /// 导入（功能：采购需求-->请购）
        /// </summary>
        /// <param name="importType">"Quote"-报价/"Inquire"-询价</param>
        /// <param name="fromScreen">返回界面</param>
        void Import(string importType, ScreenViewModel fromScreen = null);

        /// <summary>
        /// 初始化搜索部门列表
        /// </summary>
        /// <returns></returns>
        void InitSearchDepartment();

        /// <summary>
        /// 批量导入
        /// </summary>
        /// <param name="importType">"Quote"-报价/"Inquire"-询价</param>
        /// <param name="repeatTimes">重复次数</param>
        /// <param name="fromScreen">返回界面</param>
        void BatchImport(string importType, int repeatTimes, ScreenViewModel fromScreen = null);
    }
}
