/*
 * Shows the sub-account list returned by the service and reloads it on initialization, after a new
 * account is added and after rights are saved in the authority dialog. New opens the account form
 * as an activated child item with a completion callback, and OpenAuthorityDetailView hands an
 * account's UserIdEnc and LoginName to the authority dialog. RunInActive is an optional hook that
 * runs whenever a child view finishes loading.
 */
using System;
using System.Collections.ObjectModel;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Authority;
using Quabevo.Core.ViewModelComponent.ViewModels;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;

// ReSharper disable CheckNamespace
namespace Quabevo.View.Infrastructure.ViewModels
{
    public class ChildAccountListManagerViewModel : ListManagerViewModel<ChildAccountInfo>, IChildAccountListManagerViewModel
    {
        public override string DisplayName
        {
            // Each read stores the localized title in the base name, so any value set earlier is
            // replaced.
            get { return base.DisplayName = ScreenViewModel.GetLanguageValue(LanguageCategorize.Authority, LanguageCategorize.AuthorityKeySettings.VipAuthorityManage); }
            set { base.DisplayName = value; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            LoadData();
        }

        public virtual void LoadData()
        {
            // The search text is cleared so the reloaded list is not filtered by an old query.
            SearchString = string.Empty;
            this.QuabevoRequest(QuabevoRequestInfo.QuabevoChildAccountRequestInfo.GetList, ar =>
            {
                ar.SaftyInvoke((QuabevoChildAccountInfoListResponse quabevoResponse) =>
                {
                    // The response's Infos are copied into a new ObservableCollection, which
                    // becomes the source of the list view through InitInfoCollectionView.
                    var infos = new ObservableCollection<ChildAccountInfo>(quabevoResponse.Infos);
                    InitInfoCollectionView(infos);
                });

            });
        }

        public Action RunInActive { get; set; }

        public override void ChildViewLoaded(ChildWindow childWindow)
        {
            base.ChildViewLoaded(childWindow);
            // A null hook is skipped; otherwise it runs after the base handling on every child
            // view load, the new-account form included.
            if (RunInActive != null) RunInActive();
        }

        public override void New()
        {
            var childAccountDetalViewModel = ClassFactory.GetInstance<IChildAccountDetailViewModel>();
            // NewCompleted is registered before activation, so the form can report its result when
            // it finishes.
            childAccountDetalViewModel.LoadNew(NewCompleted);
            ActivateItem(childAccountDetalViewModel);
            // Set after ActivateItem, when the child view used for the new-account form is in
            // place.
            _childView.WindowState = ChildViewState.Small;
        }

        /// <summary>
        /// Closes the form first; a result that is not a ChildAccountInfo counts as cancelled, with
        /// no message or reload.
        /// </summary>
        protected virtual void NewCompleted(object x)
        {
            CloseChildView();
            var resultInfo = x as ChildAccountInfo;
            if (resultInfo == null) return;
            MessagePopUpPanel.Show("AddedSuccessfully");
            LoadData();
        }

        public virtual void OpenAuthorityDetailView(ChildAccountInfo accountInfo)
        {
            var authorityDetalViewModel = ClassFactory.GetInstance<IAuthorityDetailViewModel>();
            // Both values are set before the dialog opens because its load request reads
            // SubUserIdEnc and uses SubUserName when the service returns a blank user name.
            authorityDetalViewModel.SubUserIdEnc = accountInfo.UserIdEnc;
            authorityDetalViewModel.SubUserName = accountInfo.LoginName;
            // Reloads the list after a successful save in the dialog.
            authorityDetalViewModel.SavedBackAction += LoadData;
            ViewManager.ShowDialog(authorityDetalViewModel);
        }

        public void Renewal()
        {
            // Renewal is handed to the shell view model resolved from the container.
            ClassFactory.GetInstance<IShellViewModel>().QQGroupOperation();
        }

        /// <summary>
        /// 优惠特权流程指引文章.
        /// </summary>
        public virtual void OpenPreferentialUrl()
        {
            const string url = "http://www.vendor.example/info/assistant-sfaq/62839.htm";
            Quabevo.Core.Common.SOACaller.HttpHelper.OpenUrl(url);
        }
    }
}
