using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.ReturnedInfo.ViewModels
{
    /// <summary>
    /// 查看退货单。
    /// </summary>
    public interface IReadReturnedBillDetailViewModel : IReturnedBillDetailViewModel, IReadDetailViewModel
    {
    }
}
