using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Infrastructure
{
    /// <summary>
    /// 我方信息详情
    /// </summary>
    public interface IOurInfoDetailViewModel : IDetailViewModel
    {
    }
}
