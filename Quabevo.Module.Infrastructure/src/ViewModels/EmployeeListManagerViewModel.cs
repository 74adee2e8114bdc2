/*
 * Manages the list of Employee records behind a list manager view and opens a detail view model in
 * a child window to create or edit them. New and Modify each give the detail view model a callback
 * that closes the child window, merges the returned employee, updates the in-memory list and view,
 * and stores the employee's department as a parameter when that name is not yet saved. Delete
 * flags records as deleted instead of removing them from storage. The IsMain flag marks a common
 * employee, and startup, deletion and SetUsualPerson adjust it. ChildViewLoaded must run before
 * New or Modify, because both write to the stored child window.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Container;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Special.Theme.Views;
using NHibernate.Criterion;

namespace Quabevo.Module.Infrastructure.ViewModels
{

    internal class EmployeeListManagerViewModel : ListManagerViewModel<Employee>, IEmployeeListManagerViewModel
    {
        #region Fields

        /// <summary>
        /// Assigned only by ChildViewLoaded; New, Modify and CloseChildView dereference it, so it
        /// stays null until the view reports that the child window has loaded.
        /// </summary>
        private ChildWindow _childView;

        /// <summary>
        /// Set by OpenNewChildViewWhenLoad and never cleared, so every later ChildViewLoaded call
        /// also starts New.
        /// </summary>
        private bool _isOpenNewChildView;

        #endregion

        public override string DisplayName
        {
            // The getter ignores anything passed to the setter and returns the localized text for
            // the fixed key.
            get { return this.MultilingualService.SaftyGetValue("Module_Infrastructure_Employee_ListManager_DisplayName"); }
            set { base.DisplayName = value; }
        }

        public EmployeeListManagerViewModel(IEmployeeRepository repository)
        {
            this._repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Loads every employee the repository query returns, sorted by Id descending.
            // SysCommonContact runs afterwards so that _infos is already filled when it checks
            // IsMain.
            this.InitInfoCollectionView(() => this._repository.Query<Employee>().List(), "Id", ListSortDirection.Descending, null);
            SysCommonContact();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Each activation clears the search text.
            this.SearchString = string.Empty;
        }

        public void OpenNewChildViewWhenLoad()
        {
            this._isOpenNewChildView = true;
        }

        #region Action

        public override void Modify()
        {
            var info = this.GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            var detailViewModel = IocApp.Get<IEmployeeDetailViewModel>();
            detailViewModel.Init(info, x =>
            {
                this.CloseChildView();
                if (x == null)
                {
                    return;
                }
                // Merge returns the persisted instance. The old entry is removed and the merged
                // one added, so the list holds the object the repository returned rather than the
                // edited copy.
                var merged = this._repository.Merge(x) as Employee; //object change => pop message
                this.RemoveInfo(info);
                this.AddInfo(merged);
                this._infoCollectionView.Refresh();
                this.SaveDepartment(merged);
                this.MessagePopUpPanel.Show("Message_ModifySuccessfully");
            });
            this.ActivateItem(detailViewModel);
            // FullScreen is set after ActivateItem has shown the detail view in the child window.
            this._childView.WindowState = ChildViewState.FullScreen;
        }

        public override void New()
        {
            var detailViewModel = IocApp.Get<IEmployeeDetailViewModel>();
            var info = Employee.New();
            // A new employee is only marked main when the list is null or empty, so the first
            // employee added becomes the common one.
            info.IsMain = (this._infos == null || this._infos.Count == 0);
            detailViewModel.Init(info, x =>
            {
                this.CloseChildView();
                if (x == null)
                {
                    return;
                }
                var merged = this._repository.Merge(x) as Employee; //object change => pop message
                this.AddInfo(merged);
                this._infoCollectionView.Refresh();
                this.SaveDepartment(merged);
                this.MessagePopUpPanel.Show("已成功新增。");
            });
            this.ActivateItem(detailViewModel);
            this._childView.WindowState = ChildViewState.FullScreen;
        }

        /// <summary>
        /// Saves a DempartmentParam named after the employee's department only when no parameter
        /// with that ParamName exists. For example, a second employee in an already stored
        /// department returns at the count check, and nothing is saved.
        /// </summary>
        private void SaveDepartment(Employee employee)
        {
            if (employee == null)
            {
                return;
            }
            var setRepository = IocApp.Get<ICommonParamRepository>();
            if (setRepository == null)
            {
                return;
            }
            var persist = DempartmentParam.New();
            persist.ParamName = employee.Department;
            var existedList = setRepository.Query(persist.GetType()).Add(Restrictions.Eq("ParamName", persist.ParamName)).List();
            if (existedList.Count > 0)
            {
                return;
            }
            // An order number is generated only for entries that are about to be saved.
            persist.OrderNo = setRepository.GenerateOrderNo<DempartmentParam>();
            setRepository.Save(persist);
        }

        public override void Delete()
        {
            var info = this.GetCurrentInfo();
            if (info == null)
            {
                return;
            }

            if (MessageDialogView.ShowWarning(this.SelfView, "Message_ConfirmDelete?", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
            {
                return;
            }

            // The record is flagged and saved rather than removed from storage; only the in-memory
            // list loses it.
            info.IsDeleted = true;
            this._repository.Save(info);
            this._infos.Remove(info);
            this._infoCollectionView.Refresh();
            this.NotifyAll();
            // If exactly one employee remains, SetCommonContact makes that employee main.
            this.SetCommonContact();
            this.MessagePopUpPanel.Show("Message_DeletedSuccessfully");
        }

        #endregion

        #region Filter

        /// <summary>
        /// Filtering runs only when called with no event or with the Enter key. An empty search
        /// string clears the filter; otherwise employees are kept when EmployeeName passes
        /// CompareContains against SearchString. The predicate is set before base.FilterInfos runs.
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            //if key Enter pushdown at Search TB or event null, then do the search.
            if ((e != null && e.Key != Key.Return) || this.InfoCollectionView == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(this.SearchString))
            {
                this.InfoCollectionViewFilter(null);
            }
            else
            {
                this.InfoCollectionViewFilter(p =>
                    p.SaftyGetProperty((Employee info) => info.EmployeeName.CompareContains(this.SearchString)));
            }

            base.FilterInfos(e);
        }

        #endregion

        public void SetUsualPerson(Employee currentInfo)
        {
            // Finds the current main employee. Nothing happens if currentInfo already is that
            // employee.
            var selectedInfo = this._infos.FirstOrDefault(x => x.IsMain);
            if (selectedInfo != null && selectedInfo == currentInfo)
            {
                return;
            }
            if (MessageDialogView.ShowWarning(this.SelfView, "确认要把该请购人设为常用？", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
            {
                return;
            }

            // Both flags are inverted and saved in one transaction. For example, currentInfo goes
            // from false to true and the previous main employee from true to false.
            this._repository.BeginTransaction(
                () =>
                {
                    currentInfo.IsMain = !currentInfo.IsMain;
                    this._repository.Save(currentInfo);
                    if (selectedInfo != null)
                    {
                        selectedInfo.IsMain = !selectedInfo.IsMain;
                        this._repository.Save(selectedInfo);
                    }
                    this.MessagePopUpPanel.Show("已成功设置常用请购人。");

                });

        }

        public void SysCommonContact()
        {
            // The SysCommonContact app setting makes this a one-time assignment. While the setting
            // is false and no employee is main, the first entry of _infos is marked main and the
            // setting is saved as true. If an employee is already main, the setting stays false.
            var appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
            if (!appSetting.SysCommonContact)
            {
                if (this._infos != null && this._infos.Count > 0)
                {
                    if (this._infos.FirstOrDefault(tt => tt.IsMain) == null)
                    {
                        _infos[0].IsMain = true;
                        this._repository.Save(_infos[0]);
                        appSetting.SysCommonContact = true;
                        appSetting.SaveData(UnitOfWork.AppSettingPath);
                    }
                }
            }
            // Runs on every call, whether or not the setting was already set.
            SetCommonContact();
        }

        private void SetCommonContact()
        {
            // A list holding a single employee always ends with that employee marked main and
            // saved.
            if (this._infos != null && this._infos.Count == 1)
            {
                if (!_infos[0].IsMain)
                {
                    _infos[0].IsMain = true;
                    this._repository.Save(_infos[0]);
                }
            }
        }

        #region Child View

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            this._childView = childWindow;
            // A request made earlier through OpenNewChildViewWhenLoad opens a new employee as soon
            // as the window is available.
            if (this._isOpenNewChildView)
            {
                this.New();
            }
        }

        public virtual void CloseChildView()
        {
            this._childView.WindowState = ChildViewState.Close;
        }

        #endregion


        #region ContainerViewModel

        public override IContainerManagerViewModel ContainerViewModel
        {
            // The cast of Parent is cached lazily. A null result is not cached, so each get
            // retries the cast until Parent is an IContainerManagerViewModel.
            get { return this._containerViewModel ?? (this._containerViewModel = this.Parent as IContainerManagerViewModel); }
        }

        private IContainerManagerViewModel _containerViewModel;
        #endregion
    }
}
