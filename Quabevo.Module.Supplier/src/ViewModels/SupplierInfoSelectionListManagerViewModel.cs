/*
 * A supplier selection list that builds on the advanced-search selection view model. On
 * initialization it filters by the related value and clears that filter if nothing matches, then
 * applies the filter. Confirming passes the current supplier to _selectedAction. New opens a
 * supplier detail view that is preset to the group named by SelectMarkName. When that view returns
 * a supplier, the supplier is added to the list, made current and confirmed, so creating a
 * supplier also selects it.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Caliburn.Micro;

#endregion

namespace Quabevo.Module.Supplier.ViewModels
{
    internal class SupplierInfoSelectionListManagerViewModel : SupplierAdvancedSearchSelectionViewModel,ISupplierInfoSelectionListManagerViewModel
    {

        private readonly object _monitorFilterInfos = new object();

        public SupplierInfoSelectionListManagerViewModel(ISupplierRepository supplierRepository)
        {
            _repository = supplierRepository;
            // This turns on the button that runs New.
            IsDisplayNewButton = true;
        }

        public override ICollectionView InfoCollectionView
        {
            get { return base.InfoCollectionView; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The search is narrowed to ValueReleted first; if that leaves the view empty, the
            // value is cleared so the list still shows suppliers.
            SetSearchValue(FilterRelatedFiltered, ValueReleted);
            if (this.InfoCollectionView.IsEmpty)
            {
                SetSearchValue(FilterRelatedFiltered, "");
            }
            this.FilterInfos();
        }

        /// <summary>
        /// This is true only when a filter-member function has been supplied.
        /// </summary>
        public bool IsDisplayRealatedFiltered
        {
            get { return _funcInfoCollectionFilterMember != null; }
        }

        #region IListManagerViewModel<SupplierInfo> 成员

        public override void ConfirmSelected()
        {
            _selectedAction(GetCurrentInfo());
        }

        #endregion

        public void New()
        {
            var supplierDetailViewModel = IocApp.Get<ISupplierDetailViewModel>();
            supplierDetailViewModel.IsNewInChildView = true;
            // The group code is SelectMarkName with "GroupCode" removed, e.g. "GroupCodeA01"
            // matches GroupCode "A01". If no group matches, null is passed to InitGroupInfo.
            var supplierGroup =
                (_repository.Query<SupplierGroupInfo>().List().ToList()).FirstOrDefault(
                    childInfo => childInfo.GroupCode == SelectMarkName.Replace("GroupCode", ""));
            supplierDetailViewModel.InitGroupInfo(supplierGroup);
            
            // A null result means no supplier came back, so the list is left unchanged. Otherwise
            // the filter and refresh run before MoveCurrentTo, so the new supplier is in the view
            // when ConfirmSelected reads the current item.
            supplierDetailViewModel.Init(null,
                                         info =>
                                             {
                                                 if (info == null)
                                                 {
                                                     return;
                                                 }
                                                 var supplerInfo = (info as SupplierInfo);
                                                 _infos.Add(supplerInfo);
                                                 InfoCollectionViewFilter();
                                                 _infoCollectionView.Refresh();
                                                 _infoCollectionView.MoveCurrentTo(supplerInfo);
                                                 ConfirmSelected();
                                             });
            ActivateItem(supplierDetailViewModel);
        }
    }
}
