/*
 * Edits a single Employee. Init decides between a new record and a mirror of an existing one and
 * marks the view model dirty on any property change. Save trims the email, saves through the base
 * class and closes the view, and the Enter key triggers Save when saving is allowed and there are
 * no errors.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Caliburn.Micro;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.Infrastructure.Permissions;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Module.Infrastructure.ViewModels
{
    internal sealed class EmployeeDetailViewModel : DetailViewModel<Employee>, IEmployeeDetailViewModel
    {
        #region 构造函数

        bool _isSameName;
        public bool IsSameName
        {
            get { return _isSameName; }
        }

        private IList<DempartmentParam> _dempartmentParams;

        /// <summary>
        /// The getter requires a current employee with a non-empty name and department and ignores
        /// the base value. The setter only forwards to the base class.
        /// </summary>
        public override bool CanSave
        {
            get
            {
                return _currentInfo != null && _currentInfo.EmployeeName.IsNotNullOrEmpty() && _currentInfo.Department.IsNotNullOrEmpty();
            }
            set { base.CanSave = value; }
        }

        public EmployeeDetailViewModel(IEmployeeRepository repository)
        {
            this._repository = repository;
        }

        #endregion


        #region 操作

        public override void Init(object obj, Action<object> action)
        {
            base.Init(obj, action);
            var info = obj as Employee;
            // Anything that is not an Employee with a positive Id is treated as a new record. An
            // unsaved Employee that was passed in is reused; otherwise a fresh one is created.
            if (info == null || info.Id <= 0)
            {
                if (info != null)
                {
                    CurrentInfo = info;
                    obj = null;
                }
                else
                    CurrentInfo = Employee.New();
                DisplayName = "新增请购人";
            }
            else
            {
                // An existing record is edited through the mirror returned by the repository.
                CurrentInfo = _repository.GetMirror<Employee>(obj);
                DisplayName = "修改请购人";
            }

            // Every property change on the current employee sets IsDirty.
            _currentInfo.SubscribeNotify(new PropertyChangedEventHandler((sender, e) => base.IsDirty = true));
        }

        /// <summary>
        /// 保存
        /// </summary>
        public override void Save()
        {
            // Only a non-empty email is trimmed.
            if(_currentInfo.Email.IsNotNullOrEmpty())
            {
                _currentInfo.Email = _currentInfo.Email.Trim();
            }

            base.Save();

            TryClose();
        }
        #endregion

        public IList<DempartmentParam> DempartmentParams
        {
            get { return _dempartmentParams; }
        }

        public void OnKeyDown(KeyEventArgs e)
        {
            // Enter is marked handled whenever CanSave is true, even when validation errors stop
            // the save.
            if (e.Key == Key.Return && CanSave)
            {
                if (!HasError)
                {
                    Save();
                }
                e.Handled = true;
            }
        }
    }
}
