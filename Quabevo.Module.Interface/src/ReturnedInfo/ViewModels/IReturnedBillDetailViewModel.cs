using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.ReturnedInfo.ViewModels
{
    /// <summary>
    /// 退货单编辑。
    /// </summary>
    public interface IReturnedBillDetailViewModel : IDetailViewModel
    {
    }
}
