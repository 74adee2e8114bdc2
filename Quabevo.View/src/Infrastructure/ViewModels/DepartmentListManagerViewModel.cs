/*
 * Lists departments and handles their add, edit, delete and name search. LoadData fetches the
 * department list and rebuilds the collection view that the list shows. FilterInfos narrows that
 * view by SearchString. New and Modify open a department detail view model as a child view and
 * pass it a completion callback. Delete asks for confirmation before sending its request. After a
 * successful add, edit or delete, the code clears SearchString, calls LoadData again and shows a
 * popup message.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Infrastructure;
using Caliburn.Micro;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class DepartmentListManagerViewModel : ListManagerViewModel<Department>, IDepartmentListManagerViewModel
    {
        private IContainerManagerViewModel _containerViewModel;
        public override IContainerManagerViewModel ContainerViewModel
        {
            // Parent is cast and cached on first read; if Parent is not an
            // IContainerManagerViewModel the field stays null, so the cast is tried again on every
            // later read.
            get { return _containerViewModel ?? (_containerViewModel = Parent as IContainerManagerViewModel); }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            LeftFilterKey = "Department";
            LoadData();
        }

        public void LoadData()
        {
            this.QuabevoRequest(QuabevoDepartmentRequestInfo.GetList, x => x.SaftyInvoke<QuabevoDepartmentListResponse>(
                quabevoResponse =>
                {
                    // Each load copies the response's Infos into a new ObservableCollection and
                    // rebuilds the collection view from it, replacing the previous data.
                    var data = new ObservableCollection<Department>(quabevoResponse.Infos);
                    InitInfoCollectionView(data);
                }));
        }

        private bool _isFilterInfos;

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Key events act only on Return, so typing "a" does nothing and Enter applies the
            // filter; a call with no event skips the key check. Nothing happens before data has
            // loaded or while a filter pass is already running.
            if ((!ReferenceEquals(e, null) && e.Key != Key.Return) || ReferenceEquals(InfoCollectionView, null) ||
                _isFilterInfos) return;
            // The flag turns away nested calls until it is cleared after base.FilterInfos returns.
            _isFilterInfos = true;

            if (string.IsNullOrEmpty(SearchString))
            {
                // A null or empty search shows every department.
                InfoCollectionViewFilter((p) => true);
            }
            else
            {
                // Otherwise a department stays visible when its DepartmentName satisfies
                // CompareContains against SearchString.
                InfoCollectionViewFilter((p) => p.SaftyGetProperty<bool, Department>(info => info.DepartmentName.CompareContains(SearchString)));
            }

            base.FilterInfos(e);
            _isFilterInfos = false;
        }

        public override void New()
        {
            // A new detail view model starts in New mode with no department, and NewCompleted gets
            // whatever it returns.
            var viewModel = ClassFactory.GetInstance<IDepartmentDetailViewModel>();
            viewModel.DetailViewModelMode = DetailViewModelMode.New;
            viewModel.Init(null, NewCompleted);
            ActivateItem(viewModel);
            OpenChildView();
        }

        public override void Modify()
        {
            var info = GetCurrentInfo();

            if (info == null)
                return;
            var viewModel = ClassFactory.GetInstance<IDepartmentDetailViewModel>();
            viewModel.DetailViewModelMode = DetailViewModelMode.Modify;
            // The lambda captures the selected department so that ModifyCompleted receives both
            // the returned object and the original row.
            viewModel.Init(info, x=>ModifyCompleted(x,info));
            ActivateItem(viewModel);
            OpenChildView();
        }

        public override void Delete()
        {
            var info = GetCurrentInfo();
            if (info == null)
                return;
            var result = MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?",
                                                              MessageDialogButton.YesNo);
            // Only an explicit No cancels; any other dialog result goes on to delete.
            if (result == MessageDialogResult.No)
                return;
            this.QuabevoRequest(() => QuabevoDepartmentRequestInfo.Delete(info.Id), x =>
            {
                // Clearing SearchString means a later filter pass shows the full reloaded list.
                SearchString = null;
                LoadData();
                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
            });
        }

        public void NewCompleted(object obj)
        {
            // The child view closes whatever the result; when obj is not a Department, including
            // null, the list is left unchanged.
            CloseChildView();
            var backInfo = obj as Department;
            if (backInfo == null)
                return;
            SearchString = null;
            LoadData();
            MessagePopUpPanel.Show("AddedSuccessfully");
        }

        public void ModifyCompleted(object obj, Department currentInfo)
        {
            // This follows the same close, check, clear and reload sequence as NewCompleted, with
            // its own success message.
            CloseChildView();
            var backInfo = obj as Department;
            if (backInfo == null)
                return;
            SearchString = null;
            LoadData();
            MessagePopUpPanel.Show("Message_ModifySuccessfully");
        }

        private void UpdateEmployeeDepartment(Department info)
        {
            var department = GetCurrentInfo();
            if (info != null && department.DepartmentName == info.DepartmentName)
                return;
        }
    }
}
