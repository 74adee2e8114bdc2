/*
 * Lets the user pick cities grouped under provinces and hand the picked set to SelectedAction.
 * OnInitialize loads provinces with their child cities from the service and subscribes to the
 * static SysAdminParam.watcher event, which is removed only when the view model is deactivated
 * with close. When the view loads, cities already in InfoCollectionView's source are matched to
 * children by PARAMETER_VALUE and checked. Each watcher event rebuilds the cached list of checked
 * children, which ConfirmSelected and Cancel report and which the clear methods edit alongside the
 * IsSelected flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Infrastructure.ControlViewModels;
using GrapeCity.Viewer.Common;
using System.Collections.ObjectModel;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class AddressSelectionControlViewModel
        : ReadOnlyListManagerViewModel<SysAdminParam>, IAddressSelectionControlViewModel
    {
        #region Fields

        private Data.Entity.SysAdminParam _selectedProvince;
        private readonly ISysAdminParamService _sysAdminParamService;

        /// <summary>
        /// Snapshot of every checked child across all provinces, taken on the last watcher event;
        /// null before the first event and after Cancel.
        /// </summary>
        private IList<SysAdminParam> cities;

        #endregion Fields

        #region Properties

        public ICollectionView SelectedCitiesSourceView { get; set; }

        public ObservableCollection<SysAdminParam> ProvinceList { get; set; }

        public SysAdminParam SelectedProvince
        {
            get { return _selectedProvince; }
            // IsSelectedProvinceAllSelected is also raised because its value depends on which
            // province's children it reads.
            set
            {
                _selectedProvince = value;
                NotifyOfPropertyChange(() => SelectedProvince);
                NotifyOfPropertyChange(() => IsSelectedProvinceAllSelected);
            }
        }

        public override string DisplayName
        {
            get { return ScreenViewModel.GetLanguageValue("AreaSelect"); }
            set { base.DisplayName = value; }
        }

        #endregion Properties

        #region Constructs

        public AddressSelectionControlViewModel(ISysAdminParamService sysAdminParamService)
        {
            _sysAdminParamService = sysAdminParamService;
        }

        #endregion Constructs

        #region Method

        protected override void OnInitialize()
        {
            ProvinceList = new ObservableCollection<SysAdminParam>(_sysAdminParamService.LoadProvincesCitiesExclude());
            // The event is static, so until it is removed the handler keeps this instance
            // reachable.
            SysAdminParam.watcher += SysAdminParam_watcher;
        }

        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                SysAdminParam.watcher -= SysAdminParam_watcher;
            }
            base.OnDeactivate(close);
        }

        protected override void OnViewLoaded(object view1)
        {
            if (InfoCollectionView != null)
            {
                IList<SysAdminParam> pcities = InfoCollectionView.SourceCollection as IList<SysAdminParam>;
                // Pairs every child of every province with every item in pcities and yields the
                // province for each PARAMETER_VALUE match, so a province with two pre-selected
                // cities appears twice.
                var result = ProvinceList
                    .SelectMany(childCities => childCities.Children, (childCities, view) => new { childCities, view })
                    .SelectMany(a => pcities, (a, city) => new { a, city })
                    .Where(a => a.a.view.PARAMETER_VALUE == a.city.PARAMETER_VALUE)
                    .Select(a => a.a.childCities);
                if (result != null)
                {
                    // Takes the first matching province in ProvinceList order, or null if nothing
                    // matched.
                    SelectedProvince = result.FirstOrDefault();
                    // After Distinct drops the repeated provinces, the same join yields the
                    // matching child instances from ProvinceList, so checking them updates the
                    // tree the view binds to.
                    var citys = result
                        .Distinct()
                        .SelectMany(provice => provice.Children, (provice, view) => new { provice, view })
                        .SelectMany(a => pcities, (a, city) => new { a, city })
                        .Where(a => a.a.view.PARAMETER_VALUE == a.city.PARAMETER_VALUE)
                        .Select(a => a.a.view);

                    foreach (var item in citys)
                    {
                        item.IsSelected = true;
                    }
                    // The view wraps the deferred query itself, not a copied list.
                    SelectedCitiesSourceView = CollectionViewSource.GetDefaultView(citys);

                    NotifyOfPropertyChange(() => ProvinceList);
                    NotifyOfPropertyChange(() => SelectedCitiesSourceView);
                }
            }
        }



        /// <summary>
        /// An empty list stands in for a null cache, so SelectedAction never gets null from here.
        /// </summary>
        public override void ConfirmSelected()
        {
            SelectedAction(cities ?? new List<SysAdminParam>());
        }

        public void SysAdminParam_watcher(object sender, EventArgs e)
        {
            // Walks all provinces, not just the selected one, in province then child order.
            cities = ProvinceList
                        .SelectMany(childCities => childCities.Children, (childCities, view) => new { childCities, view })
                        .Where(a => a.view.IsSelected)
                        .Select(a => a.view).ToList();
            SelectedCitiesSourceView = CollectionViewSource.GetDefaultView(cities);
            NotifyOfPropertyChange(() => SelectedCitiesSourceView);
            NotifyOfPropertyChange(() => IsSelectedProvinceAllSelected);
        }

        public void ClearAll()
        {
            // The cache is emptied first so the list view clears before the flags are reset; the
            // view the watcher sets wraps this same list.
            if (cities != null)
            {
                cities.Clear();
                SelectedCitiesSourceView.Refresh();
            }

            var viewCities = ProvinceList
                             .SelectMany(childCities => childCities.Children, (childCities, view) => new { childCities, view })
                             .Where(a => a.view.IsSelected)
                             .Select(a => a.view);
            foreach (var item in viewCities)
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// Removes the given instance from the cache, but unchecks the first checked child with the
        /// same PARAMETER_VALUE, which may be a different instance.
        /// </summary>
        public void ClearItem(SysAdminParam item)
        {
            if (cities != null)
            {
                cities.Remove(item);
                SelectedCitiesSourceView.Refresh();
            }
            var viewItem = ProvinceList
                            .SelectMany(childCities => childCities.Children, (childCities, view) => new { childCities, view })
                            .Where(a => a.view.IsSelected && a.view.PARAMETER_VALUE == item.PARAMETER_VALUE)
                            .Select(a => a.view).FirstOrDefault();
            if (viewItem != null)
            {
                viewItem.IsSelected = false;
            }
        }

        public void Cancel()
        {
            if (cities != null)
            {
                cities = null;
            }
            // cities is null at this point in every case, so SelectedAction receives null, unlike
            // ConfirmSelected.
            SelectedAction(cities);
        }

        public bool IsSelectedProvinceAllSelected
        {
            get
            {
                // False with no province; true for a province with no children, since All over an
                // empty sequence is true.
                return SelectedProvince == null ? false : SelectedProvince.Children.All(x => x.IsSelected);
            }
            set
            {
                // Setting false unchecks and setting true checks every child of the selected
                // province.
                if (!value)
                {
                    UnSelectAll();
                    return;
                }
                SelectAll();
            }
        }


        public void SelectOrUnSelect(object sender)
        {
            var checkBoxEx = sender as Quabevo.Core.WPF.Infrastructure.Controls.CheckBoxEx;
            if (checkBoxEx == null)
                return;
            // Only an explicit false unchecks; a null (indeterminate) state falls through to
            // SelectAll just like true.
            if (!checkBoxEx.IsChecked.GetValueOrDefault(false) && checkBoxEx.IsChecked.HasValue)
            {
                UnSelectAll();
                return;
            }
            SelectAll();
        }

        public void SelectAll()
        {
            // With no province selected there are no children to change, so this does nothing.
            if (SelectedProvince == null)
                return;
            SelectedProvince.Children.ForEach(x => x.IsSelected = true);
        }

        public void UnSelectAll()
        {
            if (SelectedProvince == null)
                return;
            SelectedProvince.Children.ForEach(x => x.IsSelected = false);
        }

        #endregion Method
    }
}
