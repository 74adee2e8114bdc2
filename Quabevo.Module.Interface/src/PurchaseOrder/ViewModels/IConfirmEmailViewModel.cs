using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 订单邮件确认。
    /// </summary>
    public interface IConfirmEmailViewModel : IDetailViewModel
    {
        void ShowWindow(object obj);
    }
}
