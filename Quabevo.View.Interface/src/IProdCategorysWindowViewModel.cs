using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 商品品类选择
    /// </summary>
    public interface IProdCategorysWindowViewModel : IProdCategorySelectionViewModel, IReadOnlyListManagerViewModel<ProdCategoryInfo>
    {
        /// <summary>
        /// Opens the window for creating a new product category.
        /// </summary>
        void ShowNewProdCategorysWindow();

        /// <summary>
        /// 取消选取品类
        /// </summary>
        void CancelCategory();

        /// <summary>
        /// 选择分类
        /// </summary>
        /// <param name="categorys"></param>
        void SelectCategory(IList<ProdCategoryInfo> categorys);

        /// <summary>
        /// 选中一个新的分类,页面上的其它填充内容选中最后一级。至于其他级别的内容，界面选择都需要户手动选择。
        /// </summary>
        /// <param name="CurrentInfo">The current info.</param>
        void ChooseNewCategorys(ProdCategoryInfo CurrentInfo);
    }
}
