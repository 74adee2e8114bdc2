/*
 * Supplier edit screen with a group seed and a child-view flag.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Suppliers;

namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 供应商编辑。
    /// </summary>
    public interface ISupplierDetailViewModel : IDetailViewModel
    {
        bool IsNewInChildView { get; set; }

        /// <summary>
        /// Takes the group to start from.
        /// </summary>
        void InitGroupInfo(SupplierGroupInfo groupInfo);
    }
}
