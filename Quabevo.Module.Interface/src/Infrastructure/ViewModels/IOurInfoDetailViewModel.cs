using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 我方信息编辑。
    /// </summary>
    public interface IOurInfoDetailViewModel : IDetailViewModel
    {
    }
}
