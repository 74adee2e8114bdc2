using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 商品详细界面
    /// </summary>
    public interface IProductDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// 初始化品类
        /// </summary>
        /// <param name="info">The info.</param>
        void InitCategory(ProdCategoryInfo info);

        /// <summary>
        /// 刷新属性Infos PropInfos
        /// </summary>
        void RefreshPropInfos();

        /// <summary>
        /// 关闭
        /// </summary>
        void Close();
    }
}
