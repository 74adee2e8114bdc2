/*
 * Multi-selection list of suppliers built on the advanced-search selection base, with the supplier
 * repository injected through the constructor. Confirming is allowed whenever at least one
 * supplier is selected. Cancelling hands null to the selection callback. New opens a supplier
 * detail screen in New mode, preset to the group named by the current selection mark.
 */
#region using...

using System;
using System.Collections.Generic;
using System.Linq;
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
using Quabevo.Core.Container;
using Quabevo.Module.Interface.Supplier.Views;
using Quabevo.Core.ViewModelComponent.ViewModels.EventArgs;

#endregion

namespace Quabevo.Module.Supplier.ViewModels
{
    /// <summary>
    /// 供应商信息多选题列表管理界面
    /// </summary>
    internal partial class SupplierInfoMultiSelectionListManagerViewModel : SupplierAdvancedSearchSelectionViewModel, ISupplierInfoMultiSelectionListManagerViewModel
    {
        private readonly object _monitorFilterInfos = new object();

        #region Constructors...

        public SupplierInfoMultiSelectionListManagerViewModel(ISupplierRepository supplierRepository)
        {
            // Stores the repository in the inherited field, which New then uses to look up groups.
            _repository = supplierRepository;
            this.IsDisplayNewButton = true;
        }

        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Subscribed after base initialization. Each change recomputes the flag: adding a
            // first item sets it true, and removing the last sets it false. It is not updated
            // before the first change.
            this.SelectedInfos.CollectionChanged += (c, d) =>
            {
                this.CanConfirmSelected = this.SelectedInfos.Count > 0;
            };
        }

        public override void Cancel()
        {
            if (this._selectedAction != null)
            {
                // Passing null tells the caller that nothing was chosen.
                this._selectedAction(null);
            }
        }

        public void New()
        {
            var vm = IocApp.Get<ISupplierDetailViewModel>();
            vm.DetailViewModelMode = DetailViewModelMode.New;
            // Removes "GroupCode" from the mark to get the group code, for example "GroupCode12"
            // becomes "12". A mark without that text, such as "AllGroup", is left unchanged.
            var currentInfo = SelectMarkName.Replace("GroupCode", "");
            // Loads every group into memory and then searches there; if no code matches, groupInfo
            // is null and is passed on as null.
            var groupInfo = _repository.Query<SupplierGroupInfo>().List().ToList()
                .FirstOrDefault(childInfo => childInfo.GroupCode == currentInfo);
            vm.InitGroupInfo(groupInfo);
            // The group is set before Init is called, and the detail screen is then activated as a
            // child of this list.
            vm.Init(null, br);
            this.ActivateItem(vm);
        }
    }
}
