/*
 * Shows and manages the list of inquiry bills. It loads them from the shared list-data factory and
 * filters them in a collection view sorted by BillNo descending, by keyword, quote status and two
 * date ranges. It sends read, modify, delete, quote, compare and publish actions to detail view
 * models. OnInitialize must run first: it fills _infos, builds the view and subscribes to the
 * factory's InquireDataLoaded event, which later triggers a reload, a refilter or a recount.
 * Totals come from the inquire service rather than from the in-memory list. Read, modify, delete
 * and publish use the object GetMirror returns for the current item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface.InquireBill;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.ViewModelComponent.Interfaces;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View.InquireBill.ViewModels
{
    public class InquireBillListManagerViewModel : Quabevo.Module.Bill.Base.BillListManagerViewModel<InquireBillInfo, IInquireBillDetailViewModel>, IInquireBillListManagerViewModel
    {
        /// <summary>
        /// Supplies row counts, the no-quote count, mirrors, product lines per bill and saves.
        /// </summary>
        private IInquireService _inquireService;

        /// <summary>
        /// Resolved from the class factory on every get; FilterInfos sets its SelectMarkName
        /// through this.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<IContainerInquireBillManagerViewModel>();
            }
        }

        public InquireBillListManagerViewModel(IInquireService inquireService)
        {
            _inquireService = inquireService;
            this.DisplayName = "询价单管理";
        }

        /// <summary>
        /// Recounts, then sets IsClearFilter before refreshing so FilterItem runs again over the
        /// list; SetListCount is skipped while the first partial load is still marked as loading.
        /// </summary>
        public override void RefreshData()
        {
            NotifyAll();
            if (InfoCollectionView != null)
            {
                IsClearFilter = true;
                InfoCollectionView.Refresh();
                if (!isloading)
                {
                    SetListCount();
                }
            }
        }

        /// <summary>
        /// InfosCount is the service's total row count, not _infos.Count; raising
        /// NoQuotationInquireCount makes bindings re-query the service.
        /// </summary>
        public override void NotifyAll()
        {
            InfosCount = _inquireService.GetRowCount();
            NotifyOfPropertyChange(() => NoQuotationInquireCount);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Keys are the choices shown to the user and values are what FilterItem compares; the
            // first entry maps to an empty value, which turns the status filter off.
            BillStatuses = new Dictionary<string, string>() { { "全部", "" }, { "无报价", "无报价" }, { "有报价", "有报价" } };
            SetSearchValue("BillStatus", "");
            InitializeData();
            InitInfoCollectionView(_infos, "BillNo", ListSortDirection.Descending);

            // Loading counts as finished when the total is within InquireFirstLoadCount or every
            // row is already in memory. For example, a total of 120 with a setting of 50 and 50
            // loaded rows leaves isloading at its prior value until a LoadData event arrives.
            if (InfosCount <= AppSetting.LoadData().InquireFirstLoadCount || _infos.Count == InfosCount)
            {
                ListCount = InfosCount;
                isloading = false;
            }

            // From here on, factory events drive reloads, refreshes and recounts for this list.
            ListDataFactory.GetInstance().InquireDataLoaded += InquireBillListManagerViewModel_InquireDataLoaded;
        }

        /// <summary>
        /// The three event types map to a refilter, a full reload on the UI thread, or a recount
        /// only.
        /// </summary>
        public void InquireBillListManagerViewModel_InquireDataLoaded(object sender, DataRoutedEventArgs e)
        {
            if (e.DataRoutedType == DataRoutedType.RefreshData)
            {
                RefreshData();
            }
            else if (e.DataRoutedType == DataRoutedType.LoadData)
            {
                // The wait cursor is reset in finally, so it clears whether or not LoadData
                // throws; a thrown exception is caught here and goes no further.
                UIThread.Invoke(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        LoadData();
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                    return;
                });
            }
            else if (e.DataRoutedType == DataRoutedType.RefreshCount)
            {
                NotifyAll();
            }
        }

        /// <summary>
        /// Replaces _infos with the factory's list before recounting and refreshing the view, then
        /// updates the shown list count.
        /// </summary>
        public void LoadData()
        {
            InitializeData();
            NotifyAll();
            _infoCollectionView.Refresh();
            SetListCount();
        }

        private void InitializeData()
        {
            _infos = ListDataFactory.GetInstance().UILoadInquireBillInfos();
        }

        /// <summary>
        /// On reactivation with rows present, recounts, reloads product lines for the selected bill
        /// and reapplies the filter.
        /// </summary>
        protected override void OnActivate()
        {
            if (_infos.Count > 0)
            {
                NotifyAll();
                ItemSelectChanaged();
                _infoCollectionView.Refresh();
            }
        }

        public override void Read()
        {
            var info = _inquireService.GetMirror(GetCurrentInfo());
            ViewManager.ShowDetail<IReadInquireBillDetailViewModel>(DetailViewModelMode.ReadOnly, info);
        }

        public override void Modify()
        {
            var info = _inquireService.GetMirror(GetCurrentInfo());
            if (info == null)
            {
                return;
            }
            // A nonzero QuabevoUserId means the bill is on the portal and cannot be edited; the
            // user may only copy it into a new bill.
            if (info.QuabevoUserId != 0)
            {
                MessageDialogResult result = MessageDialogView.ShowDialog(SelfView, "抱歉，该询价单已被发布到星海商城，无法修改。", MessageDialogButton.OKCancel, MessageDialogImage.Question, confirmContent: "复制", closeWindowCommand: CloseWindowCommand.Cancel);
                if (result == MessageDialogResult.OK)
                {
                    ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.New, info);
                }
                return;
            }
            // A bill that already has quotes opens in the partial-read detail view, still in
            // Modify mode.
            if (info.SubordinateInfosCount > 0)
            {
                ViewManager.ShowDetail<IPartReadInquireBillDetailViewModel>(DetailViewModelMode.Modify, info);
            }
            else
            {
                ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.Modify, info);
            }
        }

        public override void New()
        {
            ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.New, null);
        }

        /// <summary>
        /// A bill with no inquiry date compares as DateTime's default value.
        /// </summary>
        protected override DateTime FilterCompareDate(InquireBillInfo info)
        {
            return info.InquireDate ?? default(DateTime);
        }

        public override void Delete()
        {
            InquireBillInfo BillInfo = _inquireService.GetMirror(GetCurrentInfo());
            if (BillInfo == null)
            {
                return;
            }
            // A bill with any quote is blocked from deletion before the confirmation dialog.
            if (BillInfo.SubordinateInfosCount > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该询价单已经发生了报价业务，不能删除！您可以查看相关单据！");
                return;
            }
            string message = "确定要删除吗？删除之后不能再恢复！";
            // A nonzero QuabevoBillId picks a portal warning: one text when the logged-in user
            // owns the bill, another otherwise.
            if (BillInfo.QuabevoBillId != 0)
            {
                if (LoginStoring.IsLoginSuccess && BillInfo.QuabevoUserId == LoginStoring.UserId)
                {
                    message = "该询价单删除后，将不会在星海商城展示，是否确认删除？";
                }
                else
                {
                    message = "该询价单已被发布到星海商城，删除后该询价单将可能在星海商城暂停展示。是否确定删除？";
                }
            }

            if (MessageDialogView.ShowWarning(SelfView, message, MessageDialogButton.OKCancel) == MessageDialogResult.OK)
            {
                // The list item itself is taken here, not the mirror; the portal flag and the save
                // are applied to it.
                InquireBillInfo currentInfo = GetCurrentInfo();

                // The portal delete request is sent only when the user is logged in and owns the
                // bill; it carries the login name and this one portal bill id.
                if (LoginStoring.IsLoginSuccess && BillInfo.QuabevoUserId != 0 && BillInfo.QuabevoUserId == LoginStoring.UserId)
                {
                    QuabevoEntity quabevoEntity = Quabevo.Data.Entity.QuabevoInfo.QuabevoDeleteInquireRequestInfo.New(LoginStoring.LoginName, new List<long>() { BillInfo.QuabevoBillId }).Request<QuabevoEntity>();
                    // If the error check finds nothing, the bill is flagged as deleted on the
                    // portal before it is saved, so the saved record carries that flag.
                    if (!QuabevoEntityErrorChecker.HasError(quabevoEntity, SelfView))
                    {
                        currentInfo.IsQuabevoDeleted = true;
                    }
                }
                base.Delete();
                _inquireService.Save(currentInfo);
                NotifyAll();
                // The shown count drops by one to match the removed row.
                ListCount--;
                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
            }
        }

        /// <summary>
        /// Also closes the read-only quote comparison view opened for this bill, if one exists.
        /// </summary>
        protected override void CloseDetailViewModels(InquireBillInfo currentInfo)
        {
            base.CloseDetailViewModels(currentInfo);
            var compareModel = ViewManager.GetViewModel<ICompareQuotaionViewModel>(DetailViewModelMode.ReadOnly, currentInfo);
            if (compareModel != null)
            {
                compareModel.TryClose();
            }
        }


        /// <summary>
        /// A read-only detail model is created and initialised for the current bill, and its Quote
        /// is called without ShowDetail.
        /// </summary>
        public void Quote()
        {
            var inquireInfo = GetCurrentInfo();
            if (inquireInfo == null)
            {
                return;
            }
            IReadInquireBillDetailViewModel readModel = ClassFactory.GetInstance<IReadInquireBillDetailViewModel>();
            readModel.InitRead(inquireInfo);
            readModel.Quote();
        }

        public void CompareQuotaion()
        {
            // Same pattern as Quote, but runs the quote comparison for the current bill.
            IReadInquireBillDetailViewModel readModel = ClassFactory.GetInstance<IReadInquireBillDetailViewModel>();
            readModel.InitRead(GetCurrentInfo());
            readModel.CompareQuotaion();
        }
        /// <summary>
        /// Returns false at the first failed criterion. A keyword passes if it is found in the
        /// title, the bill number, or any product line's name or custom number; a bill whose
        /// ProdInfos is empty can match only on title or number.
        /// </summary>
        public override bool FilterItem(BillInfo info)
        {
            var _info = info as InquireBillInfo;

            if (GetUsingSearchValue("BillTitle").IsNotNullOrEmpty())
            {
                if (!_info.BillTitle.CompareContains(GetUsingSearchValue("BillTitle")) && !_info.BillNo.CompareContains(GetUsingSearchValue("BillTitle")))
                {
                    if (!_info.ProdInfos.Any(x => x.ProdName.CompareContains(GetUsingSearchValue("BillTitle"))))
                    {
                        if (!_info.ProdInfos.Any(x => x.ProdCustomNo.CompareContains(GetUsingSearchValue("BillTitle"))))
                        {
                            return false;
                        }
                    }
                }
            }

            if (GetUsingSearchValue("BillStatus").IsNotNullOrEmpty())
            {
                // Only the two quote-status values filter: a status of 有报价 hides bills with zero
                // quotes, and 无报价 hides bills with any.
                if (GetUsingSearchValue("BillStatus") == "有报价" && _info.SubordinateInfosCount == 0)
                {
                    return false;
                }
                else if (GetUsingSearchValue("BillStatus") == "无报价" && _info.SubordinateInfosCount != 0)
                {
                    return false;
                }
            }

            #region 单据日期

            // Bounds compare calendar days and are inclusive, so a bill dated on the end day still
            // passes. Bills with no inquiry date pass both bounds. DateTime.Parse throws
            // FormatException on a bound it cannot read.
            if (_info.InquireDate != null)
            {
                if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty())
                {
                    if (_info.InquireDate.Value.Date < DateTime.Parse(GetUsingSearchValue("DateStart")).Date)
                    {
                        return false;
                    }
                }
                if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty())
                {
                    if (_info.InquireDate.Value.Date > DateTime.Parse(GetUsingSearchValue("DateEnd")).Date)
                    {
                        return false;
                    }
                }
            }

            #endregion

            #region 报价截止日期

            // Same inclusive day-based range for the quote deadline; bills with no deadline pass.
            if (_info.QuoteDeadlineDate != null)
            {
                if (GetUsingSearchValue("DeadlineDateStart").IsNotNullOrEmpty())
                {
                    if (_info.QuoteDeadlineDate.Value.Date < DateTime.Parse(GetUsingSearchValue("DeadlineDateStart")).Date)
                    {
                        return false;
                    }
                }
                if (GetUsingSearchValue("DeadlineDateEnd").IsNotNullOrEmpty())
                {
                    if (_info.QuoteDeadlineDate.Value.Date > DateTime.Parse(GetUsingSearchValue("DeadlineDateEnd")).Date)
                    {
                        return false;
                    }
                }
            }

            #endregion

            return true;
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            base.FilterInfos(e);
            // After filtering, the container's selection marker is set to the manager-wide key,
            // the same value FilterAllManagerKeyEn returns.
            ContainerViewModel.SelectMarkName = "AllInquireManager";
        }

        /// <summary>
        /// Loads the selected bill's product lines from the service by BillNo and replaces its
        /// ProdInfos, which the keyword filter then searches.
        /// </summary>
        public void ItemSelectChanaged()
        {
            if (_infoCollectionView == null || _infoCollectionView.CurrentItem == null)
            {
                return;
            }
            var billInfo = _infoCollectionView.CurrentItem as InquireBillInfo;
            if (billInfo == null) return;
            var prodInfos = _inquireService.GetProdInfoOfBills(billInfo.BillNo).ToList();
            billInfo.ProdInfos = new ObservableCollection<ProdInfoOfInquire>(prodInfos);
            NotifyOfPropertyChange(() => billInfo.ProdInfos);
        }

        /// <summary>
        /// Queries the service on every read; NotifyAll raises its change notice.
        /// </summary>
        public long NoQuotationInquireCount
        {
            get
            {
                return _inquireService.GetNoQuoteCount();
            }
        }

        public void Publish()
        {
            InquireBillInfo inquireInfo = _inquireService.GetMirror(GetCurrentInfo());
            if (inquireInfo == null)
            {
                return;
            }
            // A bill already published is refused, and the dialog names the login that published
            // it.
            if (inquireInfo.IsPublished)
            {
                MessageDialogView.ShowDialog(SelfView, String.Format("已被星海商城用户{0}发布到星海商城，无法再发布。", inquireInfo.QuabevoLoginName), MessageDialogButton.OK, MessageDialogImage.Warning);
                return;
            }

            IReadInquireBillDetailViewModel readModel = ClassFactory.GetInstance<IReadInquireBillDetailViewModel>();
            // The read-only detail view is shown first, then Publish runs on that shown model.
            ViewManager.ShowDetail(readModel, DetailViewModelMode.ReadOnly, inquireInfo);
            readModel.Publish();
        }

        #region 基类里的

        /// <summary>
        /// Filter keys used by the base list manager for the manager-wide, all, this-month and
        /// today views.
        /// </summary>
        protected override string FilterAllManagerKeyEn
        {
            get { return "AllInquireManager"; }
        }

        protected override string FilterAllKeyEn
        {
            get { return "AllInquire"; }
        }

        protected override string FilterMonthKeyEn
        {
            get { return "MonthInquire"; }
        }
        protected override string FilterTodayKeyEn
        {
            get { return "TodayInquire"; }
        }

        #endregion
    }



}
