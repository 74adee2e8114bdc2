using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 出库单编辑。
    /// </summary>
    public interface IOutWarehouseBillDetailViewModel : IDetailViewModel
    {
        /// <summary>由入库单生成并保存出库单。</summary>
        void SaveFromAnotherBill(object info);
    }
}
