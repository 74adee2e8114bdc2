/*
 * Enumerates four show types: data, subscription, subscription management, and refresh.
 */
using System.ComponentModel.DataAnnotations;

namespace Quabevo.View.Home.ViewModels
{
    public enum RecommendSupplerShowType
    {
        Data,
        Subscription,
        ManageSubscription,
        Refresh
    }
}
