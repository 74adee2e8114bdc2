using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 推荐供应商列表
    /// </summary>
    public interface IRecommendSupplierViewModel : IScreenViewModel
    {
        /// <summary>
        /// 是否已经刷新出提醒
        /// </summary>
        bool IsHadRemind { get; set; }
    }
}
