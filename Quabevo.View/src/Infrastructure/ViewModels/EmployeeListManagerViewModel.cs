/*
 * Lists employees fetched by a request, narrows them by name, and runs add, edit and delete
 * through a detail child screen. OnInitialize sets LeftFilterKey and calls LoadData, which
 * rebuilds the collection view from the returned list. New and Modify get a detail view model from
 * ClassFactory, hand it a completion callback through Init, activate it and open the child view.
 * The callback closes the child view and, only when it gets back an Employee, clears SearchString
 * and reloads. Delete reloads in the request's success callback.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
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

namespace Quabevo.View.Infrastructure.ViewModels
{
    class EmployeeListManagerViewModel : ListManagerViewModel<Employee>, IEmployeeListManagerViewModel
    {
        /// <summary>
        /// The getter always returns the localized "EmployeeManage" text, so a value given to the
        /// setter is stored in the base but never read back here.
        /// </summary>
        public override string DisplayName
        {
            get { return GetLanguageValue("EmployeeManage"); }
            set { base.DisplayName = value; }
        }

        private IContainerManagerViewModel _containerViewModel;
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // The Parent cast is cached on first read; if Parent is not an
                // IContainerManagerViewModel the field stays null and the cast is tried again on
                // the next read.
                return _containerViewModel ?? (_containerViewModel = this.Parent as IContainerManagerViewModel);
            }
        }


        protected override void OnInitialize()
        {
            base.OnInitialize();

            LeftFilterKey = "Employee";

            LoadData();
        }

        public void LoadData()
        {
            this.QuabevoRequest(QuabevoEmployeeRequestInfo.GetList,
                x =>
                {
                    x.SaftyInvoke<QuabevoEmployeeListResponse>(quabevoResponse =>
                    {
                        // Each load wraps the response's Infos in a new ObservableCollection, so
                        // the collection view is rebuilt rather than updated in place.
                        var infos = new ObservableCollection<Employee>(quabevoResponse.Infos);
                        InitInfoCollectionView(infos);
                    });
                });
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // A key event filters only on Return, while a call with no event filters at once;
            // before the first load has built InfoCollectionView nothing happens.
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(SearchString))
            {
                // An empty search passes a null filter, so every employee shows; with "an" only
                // employees whose EmployeeName CompareContains "an" stay.
                InfoCollectionViewFilter(null);
            }
            else
            {
                InfoCollectionViewFilter(p =>
                    p.SaftyGetProperty<bool, Employee>(info => info.EmployeeName.CompareContains(SearchString)));
            }

            base.FilterInfos(e);
        }


        public override void New()
        {
            var detail = ClassFactory.GetInstance<IEmployeeDetailViewModel>();
            detail.DetailViewModelMode = DetailViewModelMode.New;
            // No existing record is passed for a new entry; NewCompleted later gets the detail's
            // result object.
            detail.Init(null, NewCompleted);
            this.ActivateItem(detail);

            OpenChildView();
        }

        public void NewCompleted(object obj)
        {
            CloseChildView();

            var employee = obj as Employee;
            // A null or non-Employee result leaves the list and the search text as they were; only
            // the child view is closed.
            if (employee == null)
            {
                return;
            }

            SearchString = null;
            LoadData();
            MessagePopUpPanel.Show("AddedSuccessfully");
        }
        public override void Modify()
        {
            var employee = GetCurrentInfo();
            if (employee == null)
            {
                return;
            }

            var detail = ClassFactory.GetInstance<IEmployeeDetailViewModel>();
            detail.DetailViewModelMode = DetailViewModelMode.Modify;
            // The lambda captures the selected employee so ModifyCompleted gets it along with the
            // detail's result.
            detail.Init(employee, x => ModifyCompleted(x, employee));
            this.ActivateItem(detail);

            OpenChildView();
        }

        public void ModifyCompleted(object obj, Employee currentInfo)
        {
            CloseChildView();

            var employee = obj as Employee;
            if (employee == null)
            {
                return;
            }

            SearchString = null;
            LoadData();
            MessagePopUpPanel.Show("Message_ModifySuccessfully");
        }

        public override void Delete()
        {
            var employee = GetCurrentInfo();
            if (employee == null)
            {
                return;
            }

            // Only an explicit No stops the delete; any other dialog result goes on to send the
            // request.
            if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?") == MessageDialogResult.No)
            {
                return;
            }

            this.QuabevoRequest(() => QuabevoEmployeeRequestInfo.Delete(employee.Id),
                x =>
                {
                    // The list is reloaded from the request rather than having the row removed
                    // locally.
                    SearchString = null;
                    LoadData();
                    MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                });
        }


        private bool _isOpenNewChildView;
        public void OpenNewChildViewWhenLoad()
        {
            _isOpenNewChildView = true;
        }


    }
}
