using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.WarehouseBill.ViewModels
{
    /// <summary>
    /// 入库单编辑。
    /// </summary>
    public interface IEnterWarehouseBillDetailViewModel : IDetailViewModel
    {
        /// <summary>由上级单据生成并保存入库单。</summary>
        void SaveFromAnotherBill(object info);
    }
}
