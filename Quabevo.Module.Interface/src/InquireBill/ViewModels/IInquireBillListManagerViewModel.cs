using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.InquireBill.ViewModels
{
    /// <summary>
    /// 询价单列表。
    /// </summary>
    public interface IInquireBillListManagerViewModel : IListManagerViewModel
    {
        void RefreshData();
    }
}
