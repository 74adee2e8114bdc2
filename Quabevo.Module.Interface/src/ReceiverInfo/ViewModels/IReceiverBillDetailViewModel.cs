using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.ReceiverInfo.ViewModels
{
    /// <summary>
    /// 收货单编辑。
    /// </summary>
    public interface IReceiverBillDetailViewModel : IDetailViewModel
    {
        /// <summary>由上级单据生成并保存收货单。</summary>
        void SaveFromAnotherBill(object info);
    }
}
