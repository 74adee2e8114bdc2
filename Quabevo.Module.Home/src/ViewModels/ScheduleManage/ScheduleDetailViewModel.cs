/*
 * View model for creating or editing a ScheduleInfo, built on DetailViewModel with a schedule
 * repository. The window title follows the current mode. Save stops when the data has errors;
 * otherwise it saves through the base class and closes. Both LoadNew overloads set New mode first,
 * call Init with a null first argument and the caller's action, and only then assign CurrentInfo.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Quabevo.Core.ViewModelComponent.ViewModels;

using System.Linq.Expressions;
using Quabevo.Domain.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Interface;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Domain.Modules.Quote;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Domain;
using Quabevo.Core.Infrastructure.Helper;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using System.Windows;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Core.Common.Events;
using Quabevo.Core.Common;
using Quabevo.Domain.Modules.Home;
using Quabevo.Module.Interface.Home.Repositories;
using Quabevo.Module.Interface.Supplier.Messages;
namespace Quabevo.Module.Home.ViewModels.ScheduleManage
{
    public class ScheduleDetailViewModel : DetailViewModel<ScheduleInfo>, IScheduleDetailViewModel
    {
        #region Construction

        public ScheduleDetailViewModel(IScheduleRepository repository)
        {
            _repository = repository;
            // These two titles are what DisplayName switches between, based on whether the mode is
            // New.
            _newDiaplayName = "新建日程提醒";
            _modifyDiaplayName = "修改日程提醒";
           
        }
        #endregion




        #region Overrides

        public override string DisplayName
        {
            get { return DetailViewModelMode == DetailViewModelMode.New ? _newDiaplayName : _modifyDiaplayName; }
            // Assignments are ignored, so the title can only change through DetailViewModelMode.
            set { /* no default logic */ }
        }

        public override void Save()
        {
            // With validation errors nothing is saved and the window stays open.
            if (HasError) return;

            base.Save();

            // The window closes only after base.Save returns without throwing.
            TryClose();
        }




        /// <summary>
        /// Load for New
        /// </summary>
        /// <returns></returns>
        public void LoadNew<T>(Action<object> action) where T : ScheduleInfo
        {
            DetailViewModelMode = DetailViewModelMode.New;
            Init(null, action);

            // Activator.CreateInstance needs a public parameterless constructor on T, or it throws
            // MissingMethodException.
            CurrentInfo = (ScheduleInfo)Activator.CreateInstance(typeof(T));
        }

        /// <summary>
        /// Load for New
        /// </summary>
        /// <returns></returns>
        public void LoadNew<T>(ScheduleInfo info,Action<object> action) where T : ScheduleInfo
        {
            DetailViewModelMode = DetailViewModelMode.New;
           Init(null, action);
            // The caller's object is stored as it is, not a fresh instance.
            CurrentInfo =info;
        }

        #endregion

    }
}
