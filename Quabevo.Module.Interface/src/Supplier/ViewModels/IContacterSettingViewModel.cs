using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 供应商联系人设置。
    /// </summary>
    public interface IContacterSettingViewModel : IDetailViewModel
    {
    }
}
