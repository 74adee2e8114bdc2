using System.ComponentModel.DataAnnotations;
using Quabevo.Data.Entity.Supplier.SearchArgs;
using Quabevo.Data.Entity.Resource;
using Quabevo.View.Base.Tools;

namespace Quabevo.View.Home.ViewModels
{
    /// <summary>
    /// Data is the first member, so an unassigned value of this type means Data.
    /// </summary>
    public enum RecommendSupplerShowType
    {
        Data,
        Subscription,
        ManageSubscription,
        Refresh
    }
}
