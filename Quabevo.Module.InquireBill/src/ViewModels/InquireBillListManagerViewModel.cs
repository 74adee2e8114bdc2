/*
 * Drives the list screen for inquiry bills. It loads every bill whose IsDeleted is false from the
 * repository and shows them in a collection view sorted by BillNo, descending. FilterItem filters
 * that view using search values looked up by name. Read, Modify, Delete, Quote and CompareQuotaion
 * all start from GetCurrentInfo() and hand off to detail view models through ViewManager or the
 * container. Modify and Delete refuse bills that already have quotes. A nonzero QuabevoUserId
 * marks a bill published online; such bills get extra dialogs, and when the owner deletes one, a
 * remote withdrawal is sent and the bill is saved again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;
using System.Windows.Input;
using NHibernate.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.CoreUI.Controls;
using Quabevo.Core.Infrastructure.CoreUI.Utils;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Enums;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Module.Interface.QuoteBill.Views;
using Quabevo.Module.Interface.QuoteBill.Views.ReadView;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Autofac;
using Quabevo.Module.Home.ViewModels;
using Quabevo.Module.Home.Specific;
using Quabevo.Domain.Modules.Admin;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.Container;
using Quabevo.Shell.Interface.Services;
using Quabevo.Core.WPF.Infrastructure.Interfaces;
using Quabevo.Core.Infrastructure.CoreUI.CustomWindows.Services;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Microsoft.Windows.Controls.Primitives;
using Quabevo.Module.Interface.Infrastructure.Pub;
using Quabevo.Domain.Modules.Enterprise;
using Quabevo.Core.Infrastructure.Export;
using ColumnDefinition = Quabevo.Core.Infrastructure.Export.ColumnDefinition;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Common;


namespace Quabevo.Module.InquireBill.ViewModels
{
    public class InquireBillListManagerViewModel : BillListManagerViewModel<InquireBillInfo, IInquireBillDetailViewModel>, IInquireBillListManagerViewModel
    {
        #region IContainerManagerViewModel 成员
        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from the container on every access rather than cached, so each read returns
            // whatever IocApp.Get supplies at that moment.
            get { return IocApp.Get<IContainerInquireBillManagerViewModel>(); }
        }
        #endregion

        #region 命令

        #endregion

        #region 构造函数
        /// <summary>
        /// 初始化 <see cref="ListManagerViewModel"/> 类的新实例。
        /// </summary>
        /// <param name="repository">仓储接口</param>
        public InquireBillListManagerViewModel(IInquireBillRepository repository)
        {
            // Kept in the inherited _repository field; QueryData, the GetMirror lookups, Delete's
            // final save and NoQuotationInquireCount all go through it.
            _repository = repository;
            DisplayName = "询价单管理";
        }
        #endregion

        #region 方法
        public override void RefreshData()
        {
            base.RefreshData();
            // Rebuilds the view from QueryData with an explicit descending BillNo order; the
            // filter state is then reset below.
            InitInfoCollectionView(QueryData, "BillNo"
                                                     , ListSortDirection.Descending);
            NotifyAll();
            InfoCollectionView.Refresh();
            IsClearFilter = true;
            //初始化单据状态下拉框
            BillStatuses = new Dictionary<string,string>
                {
                    {"全部",""},
                    {"无报价","无报价"},
                    {"有报价","有报价"},
                };
            // The BillStatuses dictionary above maps display text to search values, and its
            // "无报价"/"有报价" values are the exact strings FilterItem compares, so both sides must
            // change together. Clearing BillStatus selects the "全部" (all) entry, so FilterItem
            // skips the status check after a refresh.
            SetSearchValue("BillStatus", "");
        }

        private IList<InquireBillInfo> QueryData()
        {
            // Keeps only bills with IsDeleted false; List() produces the list that the collection
            // view then filters in memory.
            return _repository.Query<InquireBillInfo>(bill => bill.IsDeleted == false, false).List();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Registers QueryData as the loader and BillNo as the sort key once at initialization,
            // and RefreshData later rebuilds from the same source.
            InitForViewCollection(
                queryList => QueryData
                , "BillNo"
            );
        }
        /// <summary>
        /// 查看
        /// </summary>
        public override void Read()
        {
            // The read view receives what GetMirror returns for the selected row, not the list
            // item itself.
            var info = this._repository.GetMirror<InquireBillInfo>(GetCurrentInfo());
            ViewManager.ShowDetail<IReadInquireBillDetailViewModel>(DetailViewModelMode.Read,info);
        }

        /// <summary>
        /// 修改
        /// </summary>
        public override void Modify()
        {
            var info = this._repository.GetMirror<InquireBillInfo>(GetCurrentInfo());
            // Returns silently when there is no selection or GetMirror resolves nothing.
            if (info == null) return;
            // A published bill cannot be edited. The dialog's OK button is relabelled "复制" (copy),
            // so confirming opens the Add detail view seeded with this bill instead of Edit mode.
            if (info.QuabevoUserId != 0)
            {
                const string str = "抱歉，该询价单已被发布到示例采购网，无法修改。";
                var result = MessageDialogView.ShowDialog(SelfView, str, MessageDialogButton.OK,
                    MessageDialogImage.Ask, "复制", closeText:CloseWindowCommand.Cancel);
                if (result == MessageDialogResult.OK)
                {
                    ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.Add, info);
                }
                return;
            }

            // Bills with any quotes are locked; a null SubordinateInfos counts as no quotes.
            if (info.SubordinateInfos != null && info.SubordinateInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该询价单已经发生了报价业务，不能进行修改！");
                return;
            }

            ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.Edit,info);
        }
        /// <summary>
        /// 新增
        /// </summary>
        public override void New()
        {
            // Passing null opens an empty detail view in Add mode.
            ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.Add,null);
        }
        protected override DateTime FilterCompareDate(InquireBillInfo info)
        {
            // Supplies the date this bill is compared by in the base class's date filtering; a
            // bill with no InquireDate yields DateTime.MinValue, the earliest possible date.
            return info.InquireDate.HasValue ? info.InquireDate.Value : default(DateTime);
        }
        /// <summary>
        /// 主数据的删除 在删除之前当如果询价单已经发生报价时询价单是不能删除的
        /// </summary>
        public override void Delete()
        {
            var info = this._repository.GetMirror<InquireBillInfo>(GetCurrentInfo());
            // Same guards as Modify: a missing mirror ends the call, and a bill with any quotes
            // cannot be deleted.
            if(info == null)return;
            if (info.SubordinateInfos != null && info.SubordinateInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该询价单已经发生了报价业务，不能删除！您可以查看相关单据！");
                return;
            }
            var strInfo = "确定要删除吗？删除之后不能再恢复！";
            // A nonzero QuabevoUserId marks a bill published online. The wording depends on
            // whether the logged-in user owns it, because only the owner's delete also withdraws
            // it below.
            if (info.QuabevoUserId != 0)
            {
                if (LoginStoring.IsLoginSuccess && info.QuabevoUserId == LoginStoring.UserId)
                {
                    strInfo = "该询价单删除后，将不会在示例采购网展示，是否确认删除？";
                }
                else
                {
                    strInfo = "该询价单已被发布到示例采购网，删除后该询价单将可能在示例采购网暂停展示。是否确定删除？";
                }
            }
            var result = MessageDialogView.ShowWarning(SelfView, strInfo, MessageDialogButton.OK);
            if(result != MessageDialogResult.OK)return;
            // The list row itself is captured here, before base.Delete() runs, because the flag
            // update and the save below apply to this row rather than to the mirror held in info.
            var current = GetCurrentInfo();

            base.Delete();
            this.MessagePopUpPanel.Show("Message_DeleteSuccessfully");
            // The remote withdrawal runs only after the local delete, and only when the logged-in
            // user owns the bill; a non-owner's delete stays local, matching the second warning
            // text.
            if (LoginStoring.IsLoginSuccess && info.QuabevoUserId != 0 && info.QuabevoUserId == LoginStoring.UserId)
            {
                // Sends the bill's QuabevoBillId, not its local id, under the current login name.
                var ac = SOAHelper.DeleteInquire<QuabevoEntity>(LoginStoring.LoginName, new List<long>() { info.QuabevoBillId });
                // IsQuabevoDeleted is set only when UpdateComStatus accepts the response, but the
                // bill is saved either way, so a failed withdrawal leaves the flag false on the
                // saved record.
                if (LoginStoring.UpdateComStatus(this, ac))
                {
                    current.IsQuabevoDeleted = true;
                }
                (_repository as INhRepository).Save(current, true);
            }
        }
        protected override void CloseDetailViewModels(InquireBillInfo currentInfo)
        {
            // Besides the detail views the base class closes, any comparison view opened in Read
            // mode for this bill is closed too.
            base.CloseDetailViewModels(currentInfo);
            var vm = ViewManager.GetViewModel<ICompareQuotaionViewModel>(DetailViewModelMode.Read, currentInfo);
            if (vm != null)
                vm.TryClose();
        }
        
        /// <summary>
        /// 报价的命令
        /// </summary>
        public void Quote()
        {
            // Delegates to a read detail view model resolved from the container and initialized
            // with the selected row, reusing its Quote logic; unlike Read, the row is not
            // re-fetched through GetMirror.
            var info = GetCurrentInfo();
            if (info == null) return;
            var readVm = IocApp.Get<IReadInquireBillDetailViewModel>();
            readVm.InitRead(info);
            readVm.Quote();
        }

        /// <summary>
        /// 查看报价单
        /// </summary>
        public void CompareQuotaion()
        {
            // Same delegation as Quote but without a null check, so InitRead receives whatever
            // GetCurrentInfo returns.
            var readVm = IocApp.Get<IReadInquireBillDetailViewModel>();
            readVm.InitRead(GetCurrentInfo());
            readVm.CompareQuotaion();
        }
        /// <summary>
        /// 根据查询条件的变化，来过滤任务项。
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public override bool FilterItem(BillInfo info)
        {
            // Items are expected to be InquireBillInfo; the as-cast result is used below without a
            // null check.
            var inquire = info as InquireBillInfo;

            // One text box searches both title and bill number: a row passes if either contains
            // the text according to CompareContains.
            if (GetUsingSearchValue("BillTitle").IsNotNullOrEmpty()
                && !inquire.BillTitle.CompareContains(GetUsingSearchValue("BillTitle"))
                && !inquire.BillNo.CompareContains(GetUsingSearchValue("BillTitle")))
            {
                return false;
            }

            // Uses SubordinateInfosCount: "有报价" keeps rows with at least one quote, and "无报价"
            // keeps rows with none.
            if (GetUsingSearchValue("BillStatus").IsNotNullOrEmpty())
            {
                if (GetUsingSearchValue("BillStatus") == "有报价" && inquire.SubordinateInfosCount == 0)
                    return false;

                if (GetUsingSearchValue("BillStatus") == "无报价" && inquire.SubordinateInfosCount != 0)
                    return false;
            }

            // Bounds are inclusive and compare dates only, so a start and end on the same day keep
            // a bill from any hour of that day. A bill without InquireDate passes both bounds.
            // Search text that DateTime.Parse cannot read throws here.
            if (inquire.InquireDate != null)
            {
                if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty()
                    && inquire.InquireDate.Value.Date < DateTime.Parse(GetUsingSearchValue("DateStart")).Date)
                {
                    return false;
                }

                if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty()
                    && inquire.InquireDate.Value.Date > DateTime.Parse(GetUsingSearchValue("DateEnd")).Date)
                {
                    return false;
                }
            }

            if (inquire.QuoteDeadlineDate != null)
            {
                // Applies the same inclusive whole-day rule to the quote deadline; a bill without
                // a deadline is never excluded by these bounds.
                if (GetUsingSearchValue("DeadlineDateStart").IsNotNullOrEmpty()
                    && inquire.QuoteDeadlineDate.Value.Date < DateTime.Parse(GetUsingSearchValue("DeadlineDateStart")).Date)
                {
                    return false;
                }

                if (GetUsingSearchValue("DeadlineDateEnd").IsNotNullOrEmpty()
                    && inquire.QuoteDeadlineDate.Value.Date > DateTime.Parse(GetUsingSearchValue("DeadlineDateEnd")).Date)
                {
                    return false;
                }
            }
            if (GetUsingSearchValue("ProdName").IsNotNullOrEmpty())
            {
                // Keeps the bill when any product line contains the text in ProdName or
                // ProdCustomNo; a bill with no product lines fails whenever this text is set.
                if (!inquire.ProdInfos.Any(x => x.ProdName.CompareContains(GetUsingSearchValue("ProdName")))
                    && !inquire.ProdInfos.Any(x => x.ProdCustomNo.CompareContains(GetUsingSearchValue("ProdName"))))
                {
                    return false;
                }
            }
            return true;
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            base.FilterInfos(e);
            // After filtering, the container's left-side selection is forced to the
            // all-inquiry-manager key, the same string that FilterAllManagerKeyEn returns.
            ContainerViewModel.SelectMarkName = "AllInquireManager";
            ContainerViewModel.SetLeftFilterKey("AllInquireManager");
        }

        #endregion

        #region 属性
        public long NoQuotationInquireCount
        {
            // Calls CountNoQuotationInquire through SaftyGetProperty on every read; nothing is
            // cached here.
            get { return _repository.SaftyGetProperty(r => r.CountNoQuotationInquire()); }
        }

        protected override string FilterAllManagerKeyEn
        {
            // These four keys are the filter identifiers this list reports to its base class;
            // FilterInfos repeats "AllInquireManager" literally, so the two must change together.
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
