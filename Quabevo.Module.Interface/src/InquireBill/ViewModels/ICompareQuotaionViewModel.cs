using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.InquireBill.ViewModels
{
    /// <summary>
    /// 询价比价。
    /// </summary>
    public interface ICompareQuotaionViewModel : IDetailViewModel
    {
    }
}
