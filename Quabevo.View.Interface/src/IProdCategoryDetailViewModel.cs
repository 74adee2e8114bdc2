/*
 * Product category detail contract that adds an IsLoading flag callers can read and set.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 商品分类详情
    /// </summary>
    public interface IProdCategoryDetailViewModel : IDetailViewModel
    {
       bool IsLoading { get; set; }

    }
}
