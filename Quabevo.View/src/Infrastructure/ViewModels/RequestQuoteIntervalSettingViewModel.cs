/*
 * Edits how often quote requests are downloaded, measured in minutes. Activation fills the list of
 * choices, loads the saved interval from AppSetting, and subscribes so that any property change
 * other than CanApply enables Apply. Apply parses and stores the interval, disables itself and
 * passes the new value to the quote-bill list view model. Save applies and then closes.
 */
namespace Quabevo.View.Infrastructure.ViewModels
{
    using Quabevo.Core.Container;
    using Quabevo.Core.ViewModelComponent.Special;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Core.WPF.Common.Extensions;
    using Quabevo.Special.Theme.Views;
    using Quabevo.View.Interface.Infrastructure;
    using Quabevo.View.Interface.QuoteBill;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;

    internal class RequestQuoteIntervalSettingViewModel : ScreenViewModel, IRequestQuoteIntervalSettingViewModel
    {
        #region Property Change Notification

        private bool _canApply;
        private Dictionary<string, string> _intervalItem;
        private string _requestInterval;

        /// <summary>
        /// Holds minutes as a string taken from IntervalItem's values, e.g. "60" for the 1-hour
        /// choice.
        /// </summary>
        public string RequestInterval
        {
            get { return _requestInterval; }
            set
            {
                _requestInterval = value;
                NotifyOfPropertyChange(() => RequestInterval);
            }
        }

        public Dictionary<string, string> IntervalItem
        {
            get { return _intervalItem; }
            set
            {
                _intervalItem = value;
                NotifyOfPropertyChange(() => IntervalItem);
            }
        }

        public bool CanApply
        {
            get { return _canApply; }
            set
            {
                _canApply = value;
                NotifyOfPropertyChange(() => CanApply);
            }
        }

        #endregion

        #region Command
        public void Save()
        {
            Apply();
            TryClose();
        }

        public void Apply()
        {
            var setting = AppSetting.LoadData();
            // int.Parse throws if RequestInterval is not an integer string, for example when it is
            // null.
            setting.RequestQuoteInterval = int.Parse(RequestInterval);
            setting.SaveData();
            // This assignment raises a CanApply notification, which SubscribeNotifyChanged
            // ignores, so Apply stays disabled.
            CanApply = false;
            var searchViewModel = ClassFactory.GetInstance<IQuoteBillListManagerViewModel>();
            searchViewModel.ResetDownloadInterval(setting.RequestQuoteInterval);
           
        }

        #endregion

        #region LifeCycle

        protected override void OnInitialize()
        {
            DisplayName = "消息更新设置";
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            IntervalItem = new Dictionary<string, string>
                           {
                               { "5分钟", "5" },
                               { "15分钟", "15" },
                               { "30分钟", "30" },
                               { "1小时", "60" },
                               { "2小时", "120" },
                               { "6小时", "360" }
                           };

            var setting = AppSetting.LoadData();
            RequestInterval = setting.RequestQuoteInterval.ToString();
            // A stored value of 0 falls back to 30 minutes.
            if (RequestInterval == "0")
                RequestInterval = "30";
            // Reset before subscribing, so the values set during activation do not enable Apply.
            CanApply = false;
            this.SubscribeNotify(SubscribeNotifyChanged);
        }
        private void SubscribeNotifyChanged(object s, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "CanApply")
                CanApply = true;
        }
         

        #endregion
    }
}
