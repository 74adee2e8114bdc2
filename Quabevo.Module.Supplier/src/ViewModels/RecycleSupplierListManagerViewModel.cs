/*
 * Manages the list of suppliers whose status is Deleted. From there the user can search them,
 * restore them to Normal, or flag them as deleted for good. OnInitialize loads the Deleted
 * suppliers from the repository into the collection view, sorted by SupplierNo descending.
 * Recovery either confirms and flips the status through UpdateStatus, or opens a modify detail
 * view whose save callback runs RecoveryAndSave. Both paths take the supplier out of this list,
 * hand it to the normal list view model when that view model is a
 * NormalSupplierListManagerViewModel, and then call NotifyAll, which also refreshes the collection
 * view.
 */
using System.Windows.Input;
using System.ComponentModel;
using Autofac;
using Caliburn.Micro;

using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;

using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Infrastructure.Extensions;
using Quabevo.Special.Theme.Views;

using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Interface.Supplier.Repositories;

using Quabevo.Module.Repository.Interface;
using Quabevo.Module.Supplier.Extensions;

using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Suppliers;

namespace Quabevo.Module.Supplier.ViewModels
{
    internal class RecycleSupplierListManagerViewModel : RecycleStatusListManagerViewModel<SupplierInfo>, IRecycleSupplierListManagerViewModel
    {
        #region Properties

        /// <summary>
        /// Resolved from the container on every access, so nothing is cached in this view model.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerSupplierManagerViewModel>(); }
        }

        #endregion Properties

        #region Constructors

        public RecycleSupplierListManagerViewModel(ISupplierRepository supplierRepository)
        {
            this._repository = supplierRepository;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Runs only when there is no key event or the key is Return, and only once the collection
        /// view exists; any other key returns at once.
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            if (e != null && e.Key != Key.Return
                || this.InfoCollectionView == null)
            {
                return;
            }

            // The flag stops a nested call from filtering again while a filter pass is still
            // running. It is cleared after base.FilterInfos returns.
            if (this._isStartedSearchInfos)
            {
                return;
            }

            this._isStartedSearchInfos = true;

            // An empty search string clears the filter. Otherwise a supplier matches when its
            // SupplierName contains the text, for example "acme" inside "Big Acme Ltd" if
            // CompareContains ignores case.
            if (string.IsNullOrEmpty(SearchString))
            {
                this.InfoCollectionViewFilter();
            }
            else
            {
                this.InfoCollectionViewFilter((p) => p.SaftyGetProperty((info) => info.SupplierName.CompareContains(SearchString)));
            }

            base.FilterInfos(e);

            this._isStartedSearchInfos = false;
        }

        public override void Recovery()
        {
            var currentInfo = this.GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            #region

            // When either repository check returns true, the status is not flipped directly.
            // Instead the container switches to the normal list, filtered to "AllGroup", and the
            // supplier opens in Modify mode so it can be edited before it is saved.
            if (this._repository.SaftyGetProperty(r => r.CheckIsSameCustomNoInNormal(currentInfo))
                || this._repository.SaftyGetProperty(r => r.CheckIsSameInNormal(currentInfo)))
            {
                var normalSupplierListManagerViewModel = IocApp.Get<INormalSupplierListManagerViewModel>();
                ContainerViewModel.ShowScreenInMe(normalSupplierListManagerViewModel);
                // The chained assignment sets the container's SelectMarkName and the normal list's
                // LeftFilterKey to the same "AllGroup" value.
                normalSupplierListManagerViewModel.LeftFilterKey = ContainerViewModel.SelectMarkName = "AllGroup";

                var viewModel = IocApp.Get<ISupplierDetailViewModel>();
                // The detail view's callback passes the edited object, but RecoveryAndSave only
                // checks that object for null. It then acts on whatever GetCurrentInfo returns at
                // that moment.
                ViewManager.ShowDetail(viewModel, DetailViewModelMode.Modify, currentInfo, (info) => this.RecoveryAndSave(info));

                return;
            }

            #endregion

            // The callback runs only after the user confirms and the Normal status has been saved.
            this.UpdateStatus(
                currentInfo,
                Status.Normal,
                "Message_ConfirmRecovery",
                () =>
                {
                    this.CloseDetailViewModels(currentInfo);

                    this.RemoveInfo(currentInfo);

                    // The recovered supplier and its group are added to the other list only when
                    // that list is a NormalSupplierListManagerViewModel. Any other type is skipped
                    // silently.
                    var otherListManagerViewModel = this.OtherListManagerViewModel as NormalSupplierListManagerViewModel;
                    if (otherListManagerViewModel != null)
                    {
                        otherListManagerViewModel.AddInfo(currentInfo);
                        otherListManagerViewModel.AddGroup(currentInfo);
                    }

                    this.NotifyAll();

                    this.MessagePopUpPanel.Show("Message_RecoverySuccessfully");
                });
        }

        /// <summary>
        /// Sets Normal directly, with no confirmation dialog, because the user has already
        /// confirmed by saving in the detail view. Unlike the confirmed path, it does not add a
        /// group to the other list.
        /// </summary>
        public void RecoveryAndSave(object supplier)
        {
            if (supplier != null)
            {
                var currentInfo = GetCurrentInfo();
                if (currentInfo == null)
                {
                    return;
                }

                currentInfo.Status = Status.Normal;
                this._repository.Save(currentInfo);

                this.RemoveInfo(currentInfo);

                var otherListManagerViewModel = this.OtherListManagerViewModel as NormalSupplierListManagerViewModel;
                if (otherListManagerViewModel != null)
                {
                    otherListManagerViewModel.AddInfo(currentInfo);
                }

                this.NotifyAll();

                this.MessagePopUpPanel.Show("Message_RecoverySuccessfully");
            }
        }

        public override void NotifyAll()
        {
            base.NotifyAll();

            this._infoCollectionView.Refresh();
        }

        /// <summary>
        /// Only a Cancle result aborts, and it does so before anything changes. Any other dialog
        /// result sets the status, saves, and then runs the callback.
        /// </summary>
        protected override void UpdateStatus(SupplierInfo currentInfo, Status status, string confirmLanguageKey, System.Action actionAfterUpdated)
        {
            var messageDialogResult = MessageDialogView.ShowWarning(this.SelfView, confirmLanguageKey);
            if (messageDialogResult == MessageDialogResult.Cancle)
            {
                return;
            }

            currentInfo.SaftyInvoke(se => se.Status = status);
            this._repository.Save(currentInfo);

            actionAfterUpdated();
        }

        public override void Delete()
        {
            var currentInfo = this.GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            var messageDialogResult = MessageDialogView.ShowWarning(this.SelfView, "Message_ConfirmDeleteThorough");
            if (messageDialogResult == MessageDialogResult.Cancle)
            {
                return;
            }

            // A permanent delete only sets IsDeleted and saves the record. The record is not
            // removed through the repository here.
            currentInfo.IsDeleted = true;
            this._repository.Save(currentInfo);

            this.CloseDetailViewModels(currentInfo);

            this.RemoveInfo(currentInfo);
            this.InfoCollectionView.Refresh();
            this.NotifyAll();

            this.MessagePopUpPanel.Show("Message_DeleteThoroughSuccessfully");
        }

        /// <summary>
        /// Closes every mirror and modify detail view open for this supplier, so that no editor is
        /// left holding an item that has just left this list.
        /// </summary>
        private void CloseDetailViewModels(SupplierInfo currentInfo)
        {
            var viewModel = ViewManager.GetViewModel<ISupplierDetailViewModel>(DetailViewModelMode.ModifyMirror, currentInfo);
            var viewModel1 = ViewManager.GetViewModel<ISupplierDetailViewModel>(DetailViewModelMode.Modify, currentInfo);

            if (viewModel != null)
            {
                viewModel.TryClose();
            }

            if (viewModel1 != null)
            {
                viewModel1.TryClose();
            }
        }

        public override void AddInfo(object info)
        {
            // The repository's Merge result replaces the incoming object. If that result is not a
            // SupplierInfo, the cast yields null and null is passed on to base.AddInfo.
            info = this._repository.Merge(info) as SupplierInfo;

            base.AddInfo(info);

            // Adding can happen before OnInitialize has built the view, so the refresh is skipped
            // in that case.
            if (this.InfoCollectionView == null)
            {
                return;
            }

            this.InfoCollectionView.Refresh();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.InitInfoCollectionView(
                () =>
                {
                    // The query compares against the integer value of Status.Deleted, so only
                    // suppliers in the recycle state are loaded.
                    return this._repository.
                            Query<SupplierInfo>(x => x.Status == (int)Status.Deleted).
                            List();
                },
                "SupplierNo", ListSortDirection.Descending
                , null
                );

            this.NotifyAll();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // On each activation, every loaded entity is re-read from the repository, so edits
            // made in other screens show up before the view is refreshed.
            if (this._infos != null)
            {
                foreach (var info in this._infos)
                {
                    this._repository.Refresh(info);
                }

                this._infoCollectionView.Refresh();
            }
        }

        public override void RefreshData()
        {
            base.RefreshData();

            // Init has an empty body, so RefreshData currently amounts to the base refresh
            // followed by NotifyAll.
            Init();

            this.NotifyAll();
        }

        public void Init()
        {

        }

        public override void New()
        {
            ViewManager.ShowDetail<ISupplierDetailViewModel>(DetailViewModelMode.Add, null);
        }

        public override void Modify()
        {
            // Edits go to a mirror obtained from the repository rather than the list's own
            // instance. Nothing opens when GetMirror returns null.
            var info = this._repository.GetMirror(this.GetCurrentInfo());
            if (info == null)
            {
                return;
            }

            ViewManager.ShowDetail<ISupplierDetailViewModel>(DetailViewModelMode.Modify, info);
        }

        public override void Read()
        {
            // The read-only detail interface opens in ModifyMirror mode with the current
            // selection. CloseDetailViewModels looks for this same mode when it closes views.
            ViewManager.ShowDetail<IReadSupplierDetailViewModel>(DetailViewModelMode.ModifyMirror, this.GetCurrentInfo());
        }

        #endregion Methods
    }
}
