using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Module.Interface.Product.ViewModels
{
    /// <summary>
    /// 物品列表。
    /// </summary>
    public interface INormalProductListManagerViewModel : IListManagerViewModel
    {
        void RefreshData();

        /// <summary>导入，完成后回到发起的界面。</summary>
        void Import(string importType, ScreenViewModel fromScreen = null);

        /// <summary>在列表左侧标出类目。</summary>
        void MarkPreviewCategoryInfo(ProdCategoryInfo codeInfo);
    }
}
