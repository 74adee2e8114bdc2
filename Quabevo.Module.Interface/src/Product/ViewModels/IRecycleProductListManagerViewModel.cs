using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Product.ViewModels
{
    /// <summary>
    /// 物品回收站。
    /// </summary>
    public interface IRecycleProductListManagerViewModel : IListManagerViewModel
    {
        void InfoCollectionViewFilter();
    }
}
