/*
 * Declares a smaller supplier detail view model contract that extends the full one, adding a popup
 * flag and a default group setter.
 */
namespace Quabevo.View.Interface
{
    public interface ISupplierDetailMiniViewModel : ISupplierDetailViewModel
    {
        bool IsPopupView { get; set; }

        /// <summary>
        /// 新增时的默认分组
        /// </summary>
        void InitGroupInfo(Quabevo.Data.Entity.SupplierGroupInfo groupInfo);
    }


}
