/*
 * Read-only list of ContacterInfo for picking a contact, with a title that always comes from
 * module resources and a name filter that runs on Enter or when called with no key event.
 */
#region using...

using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Utilities;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Infrastructure.Common;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Module.Interface.Supplier.Views;
using Quabevo.Core.ViewModelComponent.ViewModels.EventArgs;

#endregion

namespace Quabevo.Module.Supplier.ViewModels
{
    /// <summary>
    /// 联系人选择界面
    /// </summary>
    internal class ContacterSelectionListManagerViewModel : ReadOnlyListManagerViewModel<ContacterInfo> , IContacterSelectionListManagerViewModel
    {
        #region Properties...

        /// <summary>
        /// 视图标题
        /// </summary>
        public override string DisplayName
        {
            // The getter ignores anything stored through the setter, so the title stays the
            // resource text.
            get { return ModuleResources.SupplierManager_RequestContacter; }
            set { base.DisplayName = value; }
        }

        #endregion

        #region Functions...

        /// <summary>
        /// 过滤
        /// </summary>
        /// <param name="e"></param>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // && binds tighter than ||, so this returns for any key other than Return, or when
            // there is no collection view; a null e (a call from code) always filters.
            if (e != null && e.Key != Key.Return || this.InfoCollectionView == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(this.SearchString))
            {
                // An empty or null search string removes the filter, so all contacts show again.
                this.InfoCollectionViewFilter(null);
            }
            else
            {
                // Keeps only contacts whose ContacterName matches SearchString under
                // CompareContains.
                this.InfoCollectionViewFilter(
                       p => p.SaftyGetProperty<bool, ContacterInfo>(info => info.ContacterName.CompareContains(this.SearchString)));
            }

            // The filter is set before the base call runs.
            base.FilterInfos(e);
        }

        #endregion
    }
}
