/*
 * Edits one schedule reminder in either new or modify mode, with the window title taken from the
 * mode. A caller first picks the mode through one of the Load methods, each of which sets
 * DetailViewModelMode before calling Init. Save then inserts or updates through the schedule
 * service according to that mode, announces the change and closes the view.
 */
using System;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface.Home;
using Caliburn.Micro;

namespace Quabevo.View.Home.ViewModels.ScheduleManage
{
    public class ScheduleDetailViewModel : DetailViewModel<ScheduleInfo>, IScheduleDetailViewModel
    {
        public ScheduleDetailViewModel()
        {
            _newDiaplayName = "新建日程提醒";
            _modifyDiaplayName = "修改日程提醒";
        }

        /// <summary>
        /// The title always follows the mode, because the setter discards whatever value is
        /// assigned.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    return _newDiaplayName;
                }

                return _modifyDiaplayName;
            }
            set { }
        }


        public override void Save()
        {
            // When HasError is true, Save returns before anything is written, so nothing is
            // published and the view stays open.
            var hasError = HasError;
            if (hasError)
            {
                return;
            }
            var scheduleInfoService = ClassFactory.GetInstance<IScheduleInfoService>();

            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                scheduleInfoService.InsertScheduleInfo(CurrentInfo);
            }
            else
            {
                scheduleInfoService.UpdateScheduleInfo(CurrentInfo);
            }

            base.Save();

            // The message goes out only after the insert or update, so listeners for
            // ScheduleCountChangedEventMessage can re-read the schedule count.
            var scheduleCount = ClassFactory.GetInstance<IEventAggregator>();

            scheduleCount.Publish(new ScheduleCountChangedEventMessage());
            TryClose();
        }

        public void LoadNew<T>(Action<object> action) where T : ScheduleInfo
        {
            DetailViewModelMode = DetailViewModelMode.New;
            Init(null, action);
            // CurrentInfo is created after Init, as an instance of the subclass T; Activator
            // throws at run time if T has no public parameterless constructor.
            CurrentInfo = Activator.CreateInstance<T>();
        }

        public void LoadNew<T>(ScheduleInfo info, Action<object> action) where T : ScheduleInfo
        {
            DetailViewModelMode = DetailViewModelMode.New;
            Init(null, action);
            // The given info is used as the new record as it stands; T plays no part in this
            // overload.
            CurrentInfo = info;
        }


        public void LoadModify<T>(ScheduleInfo info, Action<object> action) where T : ScheduleInfo
        {
            DetailViewModelMode = DetailViewModelMode.Modify;
            var service = ClassFactory.GetInstance<IScheduleInfoService>();
            // Only info.Id is used here: the record passed to Init is whatever GetMirror returns
            // for that id.
            var result = service.GetMirror(info.Id);
            // Init loads the handed-in copy as the record to modify.
            Init(result, action);
        }
    }
}
