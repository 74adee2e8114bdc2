/*
 * Edits one sub-account's per-module rights. On view load it fetches the rights by SubUserIdEnc,
 * sets each module's checkbox enable and hidden flags, then applies linkage rules. Read on a price
 * module gates editing of Purchase or Sale, and the read rights of the document modules gate
 * Report's read checkbox. The view calls NonAuthButtonChecked or NonAuthButtonUnchecked on each
 * toggle, which reruns the same rules through CheckedAffect. Save packs each module's four flags
 * into the Authority bitmask and posts them. On success it closes the screen and runs
 * SavedBackAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.Authority;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Authority;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Container;
using Quabevo.Shell.Interface;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;

// ReSharper disable CheckNamespace
namespace Quabevo.View.Infrastructure.ViewModels
{
    public class AuthorityDetailViewModel : DetailViewModelBase, IAuthorityDetailViewModel
    {
        public override string DisplayName
        {
            // Each read also writes the localized text into base.DisplayName, so the base title
            // stays in step.
            get { return base.DisplayName = ScreenViewModel.GetLanguageValue(LanguageCategorize.Authority, LanguageCategorize.AuthorityKeySettings.AuthoritySetting); }
            set { base.DisplayName = value; }
        }

        private UserAuthorityInfo _currentInfo;

        /// <summary>
        /// A new dictionary is built on every read, so the notification raised in OnViewLoaded
        /// makes the view fetch freshly localized labels for keys 2 and 0.
        /// </summary>
        public IDictionary<int, string> AuthorityRange
        {
            get
            {
                var dic = new Dictionary<int, string>();
                dic[2] = ScreenViewModel.GetLanguageValue("All");
                dic[0] = ScreenViewModel.GetLanguageValue("AccordingAssign");
                return dic;
            }
        }

        /// <summary>
        /// Passed to both GetAuthority and SaveAuth. It must be set before the view loads.
        /// </summary>
        public string SubUserIdEnc { get; set; }

        /// <summary>
        /// Fallback shown when the server returns a blank user name.
        /// </summary>
        public string SubUserName { get; set; }

        /// <summary>
        /// Optional callback, invoked after a successful save and after the screen is closed.
        /// </summary>
        public Action SavedBackAction { get; set; }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            NotifyOfPropertyChange(() => AuthorityRange);
            LoadingHelper.QuabevoRequest(this, new Func<QuabevoResponseInfoBase>(() => { return QuabevoRequestInfo.QuabevoChildAccountRequestInfo.GetAuthority(SubUserIdEnc); }), r =>
            {
                r.SaftyInvoke<QuabevoAuthorityResponse>(quabevoResponse =>
                {
                    CurrentInfo = quabevoResponse.Info;
                    // Assumes the response always carries an AuthorityPeriodInfo, since it is
                    // dereferenced without a null check.
                    if (String.IsNullOrWhiteSpace(CurrentInfo.AuthorityPeriodInfo.UserName))
                    {
                        CurrentInfo.AuthorityPeriodInfo.UserName = SubUserName;
                    }
                    if (CurrentInfo.ModuleAuthorityInfos != null)
                    {
                        CurrentInfo.ModuleAuthorityInfos.ForEach(x =>
                        {
                            x.IsAddCheckBoxEnable = true;
                            x.IsDeleteCheckBoxEnable = true;
                            x.IsModifyCheckBoxEnable = true;
                            // Read is locked while any write right is set. For example, IsRead
                            // plus IsModify gives false, but IsRead alone gives true. This stops
                            // Read being cleared under existing add, delete or modify rights.
                            x.IsReadCheckBoxEnable = x.IsRead && (x.IsAdd || x.IsDelete || x.IsModify) ? false : true;
                            //供应商，客户范围选择上线暂时隐藏按明细显示
                            if (x.ModuleCode == AuthModule.Supplier || x.ModuleCode == AuthModule.Customer)
                            {
                                x.IsRangeHidden = true;
                            }
                            //业务员进销价，统计报表，任务栏没有增删改权限
                            if (x.ModuleCode == AuthModule.PricePurchase || x.ModuleCode == AuthModule.PriceSale || x.ModuleCode == AuthModule.Report || x.ModuleCode == AuthModule.Task)
                            {
                                x.IsContentCheckHidden = true;
                            }
                            x.IsManageCheckBoxEnable = true;
                        });
                        // Linkage runs in a second pass, after every module's enables are reset.
                        // In a single loop, a Purchase entry listed after PricePurchase would have
                        // its disabled checkboxes switched back to true.
                        CurrentInfo.ModuleAuthorityInfos.ForEach(x => CheckedAffect(x));
                    }

                    // Registers the info, its period info, and the module list with its items for
                    // change tracking, after all programmatic changes above are done.
                    MonitorHasChanged(CurrentInfo);
                    MonitorHasChanged(CurrentInfo.AuthorityPeriodInfo);
                    MonitorCollectionAndItemHasChanged(CurrentInfo.ModuleAuthorityInfos);
                });
            });
        }

        /// <summary>
        /// Safe to call for any module: each rule below acts only on its own module codes.
        /// </summary>
        private void CheckedAffect(ModuleAuthorityInfo info)//info传入选中或释放选中的最新对象
        {
            PurchasePriceAffect(info);
            SalePriceAffect(info);
            BillUnReadAffect(info);

        }//修改权限联动

        //进货进销价联动
        private void PurchasePriceAffect(ModuleAuthorityInfo info)
        {
            if (info.ModuleCode == AuthModule.PricePurchase)
            {
                var isRead = info.IsRead;
                // Only the first Purchase entry is linked, and nothing happens if none exists.
                var purchaseInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.Purchase);
                if (purchaseInfo != null)
                {
                    if (isRead)
                    {
                        purchaseInfo.IsManageCheckBoxEnable = purchaseInfo.IsAddCheckBoxEnable = purchaseInfo.IsDeleteCheckBoxEnable = purchaseInfo.IsModifyCheckBoxEnable = true;
                    }
                    else
                    {
                        // Without price read, the purchase write rights are cleared and their
                        // checkboxes disabled. Checking the price read again re-enables them but
                        // does not restore the cleared values.
                        purchaseInfo.IsAdd = purchaseInfo.IsModify = purchaseInfo.IsDelete = false;
                        purchaseInfo.IsManageCheckBoxEnable = purchaseInfo.IsAddCheckBoxEnable = purchaseInfo.IsDeleteCheckBoxEnable = purchaseInfo.IsModifyCheckBoxEnable = false;
                    }
                }

            }
        }

        //销售开票进价联动
        private void SalePriceAffect(ModuleAuthorityInfo info)
        {
            if (info.ModuleCode == AuthModule.PriceSale)
            {
                var isRead = info.IsRead;
                var saleInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.Sale);
                if (saleInfo != null)
                {
                    if (isRead)
                    {
                        saleInfo.IsManageCheckBoxEnable = saleInfo.IsAddCheckBoxEnable = saleInfo.IsDeleteCheckBoxEnable = saleInfo.IsModifyCheckBoxEnable = true;
                    }
                    else
                    {
                        saleInfo.IsAdd = saleInfo.IsModify = saleInfo.IsDelete = false;
                        saleInfo.IsManageCheckBoxEnable = saleInfo.IsAddCheckBoxEnable = saleInfo.IsDeleteCheckBoxEnable = saleInfo.IsModifyCheckBoxEnable = false;
                    }
                }

            }

        }

        //统计报表根据单据权限联动
        private void BillUnReadAffect(ModuleAuthorityInfo info)
        {
            // The price modules are listed here too, but the Report result depends only on the
            // read rights of the six document modules.
            if (info.ModuleCode == AuthModule.PricePurchase || info.ModuleCode == AuthModule.PriceSale || info.ModuleCode == AuthModule.Purchase
                || info.ModuleCode == AuthModule.Sale || info.ModuleCode == AuthModule.Enter || info.ModuleCode == AuthModule.Out || info.ModuleCode == AuthModule.Check
                || info.ModuleCode == AuthModule.Allocate)
            {
                var purchasePriceInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.PricePurchase);
                var salePriceInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.PriceSale);
                var purchaseInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.Purchase);
                var saleInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.Sale);
                var enterInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.Enter);
                var outInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.Out);
                var checkInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.Check);
                var allocateInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.Allocate);
                var reportInfo = CurrentInfo.ModuleAuthorityInfos.FirstOrDefault(a => a.ModuleCode == AuthModule.Report);
                // All nine entries must be present, or Report is left untouched.
                if (reportInfo != null && purchasePriceInfo != null && salePriceInfo != null && purchaseInfo != null && saleInfo != null && enterInfo != null && outInfo != null && checkInfo != null && allocateInfo != null)
                {
                    // Report's Read is enabled if any document module is readable. When all six
                    // are unread, it is disabled and also cleared below.
                    reportInfo.IsReadCheckBoxEnable = purchaseInfo.IsRead || saleInfo.IsRead || enterInfo.IsRead || outInfo.IsRead || checkInfo.IsRead || allocateInfo.IsRead;
                    if (!reportInfo.IsReadCheckBoxEnable)
                    {
                        reportInfo.IsRead = false;
                    }
                }
            }

        }

        public void NonAuthButtonChecked(ModuleAuthorityInfo info)
        {
            CheckedAffect(info);
        } //非权限类按钮选中判断

        public void NonAuthButtonUnchecked(ModuleAuthorityInfo info)
        {
            CheckedAffect(info);
        }   //非权限类按钮不选中判断

        protected override void OnSave()
        {
        }

        public override void Save()
        {
            IsCloseTriggeredBySave = true;
            LoadingHelper.QuabevoRequest(this, () =>
            {
                CurrentInfo.ModuleAuthorityInfos.ForEach(x =>
                {
                    // Bits are Add 8, Delete 4, Modify 2 and Read 1. For example, Add plus Read
                    // gives 9, and all four give 15.
                    int authority = 0;
                    if (x.IsAdd) authority |= 8;
                    if (x.IsDelete) authority |= 4;
                    if (x.IsModify) authority |= 2;
                    if (x.IsRead) authority |= 1;
                    x.Authority = authority;
                });
                // The bitmask is recomputed on every module just before sending, so Authority
                // always mirrors the checkboxes at save time.
                return QuabevoRequestInfo.QuabevoChildAccountRequestInfo.SaveAuth(SubUserIdEnc, LoginStoring.LoginName, CurrentInfo.AuthorityPeriodInfo.UserName, CurrentInfo.ModuleAuthorityInfos);
            },
            x =>
            {
                // The screen closes before the callback runs, so SavedBackAction sees it already
                // closed.
                TryClose(true);
                if (SavedBackAction != null) SavedBackAction();
            }, ScreenViewModelExtension.RequestErrorType.Save);
        }

        public UserAuthorityInfo CurrentInfo
        {
            get { return _currentInfo; }
            set
            {
                _currentInfo = value;
                // Raising the change lets bindings on nested properties rebind when a new info
                // arrives from the load.
                NotifyOfPropertyChange(() => CurrentInfo);
            }
        }

        public void Renewal()
        {
            // Delegates to the shell view model's QQGroupOperation, resolved through ClassFactory.
            ClassFactory.GetInstance<IShellViewModel>().QQGroupOperation();
        }
    }
}
