using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 常用参数列表。
    /// </summary>
    public interface ICommonParamListManagerViewModel : IListManagerViewModel
    {
    }
}
