/*
 * Edits one company-information record. Activation loads the record from the info service, or
 * creates a new one when the service returns null. Loading the view finds the window that owns the
 * dialogs and subscribes to the record, so any property change marks the form modified. Save trims
 * the email, saves through the base class and the service, tells the home view model the info is
 * complete, flags success and closes. Setting the success flag clears the modified mark, so the
 * close that follows is not stopped by CanClose's unsaved-changes warning.
 */
namespace Quabevo.View.Infrastructure.ViewModels
{
    using Quabevo.Core.Container;
    using Quabevo.Core.Infrastructure;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Core.WPF.Common.Extensions;
    using Quabevo.Data.Entity;
    using Quabevo.Data.Service;
    using Quabevo.Data.Service.Interface;
    using Quabevo.Special.Theme;
    using Quabevo.Special.Theme.Views;
    using Quabevo.View.Interface.Infrastructure;
    using Caliburn.Micro;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Quabevo.View.Interface.Home;

    internal class OurInfoDetailViewModel : DetailViewModel<OurInfo>, IOurInfoDetailViewModel
    {
        #region Dependency Injection

        private readonly ISysAdminParamService SysAdminParamService;
        private readonly IOurInfoService ourInfoService;
        #endregion
        public OurInfoDetailViewModel(IOurInfoService _ourInfoService, ISysAdminParamService _sysAdminParamService)
        {
            ourInfoService = _ourInfoService;
            SysAdminParamService = _sysAdminParamService;
        }

        /// <summary>
        /// Filled once in OnInitialize. The private setter raises no notification, so OnInitialize
        /// raises it itself.
        /// </summary>
        public IList<SysAdminParam> ProvinceList { get; private set; }
        #region Notification Properties

        /// <summary>
        /// Set by the record's change subscription in OnViewLoaded, cleared only when IsSaveSuccess
        /// is set to true, and read by CanClose to decide whether to warn.
        /// </summary>
        private bool _isModified;

        /// <summary>保存是否成功 </summary>
        private bool _isSaveSuccess;

        /// <summary>
        /// 保存是否成功
        /// </summary>
        protected bool IsSaveSuccess
        {
            get { return _isSaveSuccess; }
            set
            {
                _isSaveSuccess = value;
                if (_isSaveSuccess)
                {
                    _isModified = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Owner window for the dialogs. It is set in OnViewLoaded, so it is null until the view
        /// has loaded.
        /// </summary>
        public Window SelfView { get; private set; }

        public override string DisplayName
        {
            // The getter always returns this fixed title, so a value stored through the setter is
            // never read back here.
            get
            {
                return "我的公司信息管理";
            }
            set
            {
                base.DisplayName = value;
            }
        }
        #region Command Methods

        public override void Save()
        {
            // Removes leading and trailing spaces from the email before both saves.
            if (_currentInfo.OurEmail.IsNotNullOrEmpty())
                _currentInfo.OurEmail = _currentInfo.OurEmail.Trim();
            base.Save();

            ourInfoService.Save(CurrentInfo);

            MessageDialogView.ShowSuccess(SelfView, "恭喜您，已成功保存！");
            ClassFactory.GetInstance<IHomeViewModel>().NotifyIsOurInfoComplete();
            // Must run before TryClose: it clears _isModified, so CanClose passes straight to the
            // base instead of asking about unsaved changes.
            this.IsSaveSuccess = true;
            this.TryClose();
        }

        /// <summary>
        /// In read-only mode there is nothing to save, so the close goes ahead without a warning.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            if (DetailViewModelMode == DetailViewModelMode.ReadOnly)
            {
                base.CanClose(callback);
                return;
            }

            if (!_isModified)
            {
                base.CanClose(callback);
                return;
            }

            const string message = "信息没有保存，是否确定退出？";

            MessageDialogResult result = MessageDialogView.ShowWarning(SelfView, message);

            // base.CanClose is called only when the answer is Yes.
            bool canClose = result == MessageDialogResult.Yes;

            if (canClose)
                base.CanClose(callback);

          
        }
        #endregion
        #region Life time Events

        protected override void OnActivate()
        {
            base.OnActivate();
            CurrentInfo = ourInfoService.GetOurInfo();

            if (_currentInfo == null)
            {
                CurrentInfo = OurInfo.New();
            }
        
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // SelfView is the view itself when it is a Window, otherwise the Window that
            // FindAncestor returns for it.
            if (view is Window)
                SelfView = view as Window;
            else
                SelfView = (view as DependencyObject).FindAncestor<Window>();

            // Subscribes to the record set in OnActivate. Every property change marks the form
            // modified, and a province change also sets OurCityCode to "-1". That assignment is
            // itself a property change.
            _currentInfo.SubscribeNotify((s, e) =>
            {
                _isModified = true;
                switch (e.PropertyName)
                {
                    case "OurProvinceCode":
                        _currentInfo.OurCityCode = "-1";
                        break;
                }
            });
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            ProvinceList = SysAdminParamService.LoadProvincesCities(true);
            NotifyOfPropertyChange(() => ProvinceList);
        }

        #endregion

        public void LinkTelNo()
        {
            // Raises change notifications for the three phone fields so that bindings on them read
            // the values again.
            this.NotifyOfPropertyChange(() => CurrentInfo.OurTelCountryNo);
            this.NotifyOfPropertyChange(() => CurrentInfo.OurMobie);
            this.NotifyOfPropertyChange(() => CurrentInfo.OurTelNo);
        }

        public void ChooseBusinessType(string type)
        {
            // Maps a code to a fixed business-type label: "1", "2" and "3" each pick one label,
            // and any other string leaves OurBusinessType unchanged.
            switch (type)
            {
                case "1":
                    CurrentInfo.OurBusinessType = "批发贸易";
                    break;
                case "2":
                    CurrentInfo.OurBusinessType = "生产制造";
                    break;
                case "3":
                    CurrentInfo.OurBusinessType = "工贸一体";
                    break;
            }
        }
    }
}
