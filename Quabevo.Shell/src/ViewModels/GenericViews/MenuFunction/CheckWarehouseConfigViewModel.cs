/*
 * Edits the stock-check schedule setting. On initialize it loads the stored CheckWarehouseSetting
 * through IMixParamService and selects the matching tab. The tab then sets the period and
 * recomputes the next check date. Before validation the two enable flags follow the tab. Saving
 * persists the setting, asks the home view model to schedule reminders and closes the dialog with
 * a positive result.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Home;

namespace Quabevo.Shell.ViewModels.GenericViews.MenuFunction
{
    public class CheckWarehouseConfigViewModel : DetailViewModelBase, ICheckWarehouseConfigViewModel
    {
        /// <summary>
        /// The default 0 selects the monthly tab, which matches the default setting.
        /// </summary>
        private int _selectedTabIndex;
        private bool _isEnableValidateOfPeriod;
        private bool _isEnableValidateOfOneTime;
        /// <summary>
        /// Initialised eagerly so Setting is never null before OnInitialize, and the
        /// null-coalescing fallback there has a value to keep.
        /// </summary>
        private CheckWarehouseSetting _setting = new CheckWarehouseSetting();
        private readonly IMixParamService _mixParamService;

        public CheckWarehouseConfigViewModel(IMixParamService mixParamService)
        {
            _mixParamService = mixParamService;
        }

        /// <summary>
        /// Assigning a new Setting does not recompute the next check date. Only SelectedTabIndex
        /// and OnInitialize call CalcNextCheckDate.
        /// </summary>
        public CheckWarehouseSetting Setting
        {
            get { return _setting; }
            set
            {
                _setting = value;
                NotifyOfPropertyChange(() => Setting);
            }
        }

        /// <summary>
        /// The tab index drives the period: tab 0 means monthly and tab 1 means one-time, while any
        /// other value keeps the current period. The next check date is recomputed on every set, so
        /// Setting must be assigned before this runs.
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                _selectedTabIndex = value;
                NotifyOfPropertyChange(() => SelectedTabIndex);

                if (value == 0)
                {
                    Setting.Period = CheckWarehousePeriod.Month;
                }
                else if (value == 1)
                {
                    Setting.Period = CheckWarehousePeriod.OneTime;
                }

                Setting.CalcNextCheckDate();
            }
        }

        public bool IsEnableValidateOfPeriod
        {
            get
            {
                return _isEnableValidateOfPeriod;
            }
            set
            {
                _isEnableValidateOfPeriod = value;
                NotifyOfPropertyChange(() => IsEnableValidateOfPeriod);
            }
        }

        public bool IsEnableValidateOfOneTime
        {
            get
            {
                return _isEnableValidateOfOneTime;
            }
            set
            {
                _isEnableValidateOfOneTime = value;
                NotifyOfPropertyChange(() => IsEnableValidateOfOneTime);
            }
        }


        public override string DisplayName
        {
            get
            {
                return "自定义单号设置";
            }
            set
            {
                base.DisplayName = value;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The stored rule (INFRA_MIX_PARAM); none stored keeps the monthly default.
            Setting = _mixParamService.GetCheckWareSetting() ?? Setting;

            // Setting tab 1 goes through the setter, which also applies OneTime and recalculates
            // the date; a monthly setting keeps the default tab 0.
            if (Setting.Period == CheckWarehousePeriod.OneTime)
            {
                this.SelectedTabIndex = 1;
            }

            // HasError comes from the base validation. While errors are present the recalculation
            // is skipped.
            if (!this.HasError)
            {
                // For a monthly setting the tab setter never runs, so this is the call that
                // computes its date. A one-time setting is computed twice, once in the setter and
                // once here.
                this.Setting.CalcNextCheckDate();
            }
        }

        protected override void OnBeforeValidate()
        {
            // Tabs 0 and 1 each enable exactly one of the two validation groups. Any other index
            // disables both.
            this.IsEnableValidateOfPeriod = this.SelectedTabIndex == 0;
            this.IsEnableValidateOfOneTime = this.SelectedTabIndex == 1;
        }

        protected override void OnSave()
        {
            // The setting is saved before ScheduleRemind is called.
            _mixParamService.SaveCheckWareSetting(Setting);
            //生成下一次盘点信息的工作由Schedule去完成
            ClassFactory.GetInstance<IHomeViewModel>().ScheduleRemind();
            // Closing with true reports a confirmed result to whoever opened the dialog.
            TryClose(true);
        }
    }
}
