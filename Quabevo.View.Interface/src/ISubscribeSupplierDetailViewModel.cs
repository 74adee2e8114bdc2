using System.Collections.ObjectModel;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 关注供应商明细
    /// </summary>
    public interface ISubscribeSupplierDetailViewModel : IScreenViewModel
    {
        /// <summary>
        /// 是否后台推荐供应商信息
        /// </summary>
        bool HasRecommendData { get; }

        /// <summary>
        /// 是否有关注信息
        /// </summary>
        bool HasSubscription { get; }

        /// <summary>
        /// 获取SuppSubscriptionInfo集合
        /// </summary>
        /// <param name="isRefresh"> </param>
        ObservableCollection<SuppSubscriptionInfo> GetSuppSubscriptionInfos(bool isRefresh = false);

        /// <summary>
        /// 判重
        /// </summary>
        bool? ChkSuppSubscriptionInfos();

        /// <summary>
        /// Name of the module to return to when this view is left; it is passed in by
        /// ShowSubscribeSupplierEditView and ShowSubscribeSupplierDetailView.
        /// </summary>
        string BackModuleName { get; set; }

    }
}
