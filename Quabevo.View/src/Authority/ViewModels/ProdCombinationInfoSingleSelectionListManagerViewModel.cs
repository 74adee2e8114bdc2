/*
 * Lists product combinations so a caller can pick one, gated by the account's value-added status.
 * Initialization loads the list; the response's VipInfo fills DateRange, and if that info is
 * missing or expired the user is warned and the screen closes. Select only stores the clicked row;
 * Ok checks the VIP state again, requires a selected row with a quantity, and then hands that row
 * to SelectedAction, which the caller must set beforehand.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Authority;

namespace Quabevo.View.Authority.ViewModels
{
    public class ProdCombinationInfoSingleSelectionListManagerViewModel : ListManagerViewModel<ProdCombinationInfo>, IProdCombinationInfoSingleSelectionListManagerViewModel
    {
        private QuabevoProdCombinationInfoListResponse _quabevoListResponse;
        private VipSimpleInfo _vipInfo;
        private ProdCombinationInfo _selectedInfo;
        private string _dateRange;

        public override string DisplayName { get { return GetLanguageValue("VipSelectProdCombination"); } }

        public string DateRange { get { return _dateRange; } set { _dateRange = value; NotifyOfPropertyChange(() => DateRange); } }

        public Action<ProdCombinationInfo> SelectedAction { get; set; }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            LoadData();
        }

        public void LoadData()
        {
            SearchString = string.Empty;
            // Cleared first so a failed request leaves no stale list from an earlier load.
            _quabevoListResponse = null;

            this.QuabevoRequest(() =>
            {
                _quabevoListResponse = QuabevoProdCombinationRequestInfo.GetList(null);

                return _quabevoListResponse;
            }, (_) =>
            {
                // Reads the response through the field set inside the request lambda, not through
                // the callback argument.
                ObservableCollection<ProdCombinationInfo> res = new ObservableCollection<ProdCombinationInfo>(_quabevoListResponse.Infos);

                InitInfoCollectionView(res);

                if (_quabevoListResponse.VipInfo != null)
                {
                    // An expired account is offered a renewal link, and the screen closes whatever
                    // the user answers; the VipInfo is still stored and DateRange set afterwards.
                    if (_quabevoListResponse.VipInfo.IsExpired)
                    {

                        string prompttMsg = string.Format("主账号：{0}{1}", LoginStoring.MainLoginName, GetLanguageValue("ValueAddedExpiredMsg"));
                        var dialog = MessageDialogView.ShowDialogEx(this.SelfView, prompttMsg, MessageDialogButton.OK, MessageDialogImage.Warning, GetLanguageValue("RenewNow"), null, GetLanguageValue("PromptingMessage"), CloseWindowCommand.Cancel);

                        string url = @"http://wpa.qq.com/msgrd?v=3&uin=10000000&site=qq&menu=yes";
                        // Any exception from starting the link is swallowed, and the finally block
                        // makes sure the screen closes either way.
                        try
                        {
                            if (dialog == MessageDialogResultEx.OK)
                            {
                                Process.Start(url);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            TryClose(false);
                        }
                    }

                    _vipInfo = _quabevoListResponse.VipInfo;

                    DateRange = _vipInfo.DateRange;
                }
                else
                {
                    // Without any VipInfo the feature is unavailable, so the screen shows a notice
                    // and closes.
                    MessageDialogView.ShowWarning(SelfView, "如需试用bom功能，请访问高级版：<a href=erp.vendor.example/home>https://erp.vendor.example/home</a> 客服：400-000-0000", MessageDialogButton.OK);
                    TryClose(false);
                }

            });
        }

        public virtual void Select(ProdCombinationInfo info)
        {
            // Only records the choice; nothing is sent to the caller until Ok.
            _selectedInfo = info;
        }

        public void Ok()
        {
            // _vipInfo stays null when the list response carried no VipInfo; in that case or on
            // expiry, Ok only offers renewal and leaves the screen open.
            if (_vipInfo == null || _vipInfo.IsExpired)
            {
                string prompttMsg = string.Format("主账号：{0}{1}", LoginStoring.MainLoginName, GetLanguageValue("ValueAddedExpiredMsg"));
                var dialog = MessageDialogView.ShowDialogEx(this.SelfView, prompttMsg, MessageDialogButton.OK, MessageDialogImage.Warning, GetLanguageValue("RenewNow"), null, GetLanguageValue("PromptingMessage"), CloseWindowCommand.Cancel);

                string url = @"http://wpa.qq.com/msgrd?v=3&uin=10000000&site=qq&menu=yes";
                try
                {
                    if (dialog == MessageDialogResultEx.OK)
                    {
                        Process.Start(url);
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Checks run in order: first that a row is chosen, then that it has a quantity.
                if (_selectedInfo == null)
                {
                    MessageDialogEx.ShowWarning(SelfView, GetLanguageValue("SelectGroupMsg"), MessageBoxButton.OK, "确定", "取消", "DefaultMessageDialogExStyle");
                    return;
                }
                if (_selectedInfo.Quantity == null)
                {
                    MessageDialogEx.ShowWarning(SelfView, GetLanguageValue("InputGroupCountMsg"), MessageBoxButton.OK, "确定", "取消", "DefaultMessageDialogExStyle");
                    return;
                }

                // The caller receives the stored row itself, including the quantity entered on it.
                this.SelectedAction(_selectedInfo);
                this.TryClose();
            }
        }
    }
}
