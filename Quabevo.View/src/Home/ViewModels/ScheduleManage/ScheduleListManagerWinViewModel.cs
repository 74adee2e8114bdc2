/*
 * Window-level screen for managing schedule reminders. It hosts the schedule list view model,
 * fetched from ClassFactory when this instance is created, and activates it whenever the window
 * itself activates.
 */
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Caliburn.Micro;
using Quabevo.View.Interface.Home;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.Container;

namespace Quabevo.View.Home.ViewModels.ScheduleManage
{
    class ScheduleListManagerWinViewModel : ScreenViewModel, IScheduleListManagerWinViewModel
    {

        private IScheduleListManagerViewModel _scheduleListManagerViewModel = ClassFactory.GetInstance<IScheduleListManagerViewModel>();

        /// <summary>
        /// Gets the name of the view model to display.
        /// </summary>
        public override string DisplayName
        {
            get { return "管理日程提醒"; }
        }
        protected override void OnActivate()
        {
            base.OnActivate();
            ActivateItem (_scheduleListManagerViewModel);
        }


        /// <summary>
        /// Forwards a date range to the list; call it before activation so the list's FilterData
        /// applies it on its next run.
        /// </summary>
        public void SetSearchCondition(string dateStart, string dateEnd, bool isSetCondition = true)
        {
            _scheduleListManagerViewModel.SetSearchCondition(dateStart, dateEnd, isSetCondition);
        }
    }
}
