using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Product.ViewModels
{
    /// <summary>
    /// 物品容器。
    /// </summary>
    public interface IContainerProductManagerViewModel : IContainerManagerViewModel
    {
        /// <summary>提示刷新物品类目。</summary>
        void ShowRefreshCategoryGuide();
    }
}
