/*
 * Shows a read-only, filterable list of quote bills to pick from, and opens read-only dialogs for
 * a bill or for its supplier. On activation the status filter is set and the list is refiltered.
 * FilterItem keeps a bill only if it matches the chosen status and, when search text is set, its
 * bill number or inquiry title contains that text.
 */
using System.Collections.Generic;

using System.Linq;

using Quabevo.Core.Infrastructure.Extensions;

using Quabevo.Core.ViewModelComponent.ViewModels;

using Quabevo.Data.Entity;

using Quabevo.Data.Service;

using Quabevo.Module.Bill.Base;

using Quabevo.Shell.Interface.ViewModels;

using Quabevo.View.Interface;
using Quabevo.View.Interface.QuoteBill;

namespace Quabevo.View.QuoteBill.ViewModels
{
    class QuoteBillSelectionListManagerViewModel :BillReadOnlyListManagerViewModel<QuoteBillInfo>,IQuoteBillSelectionListManagerViewModel
    {

        IQuoteService _quoteService = null;
        public QuoteBillSelectionListManagerViewModel(IQuoteService quoteService)
            : base()
        {
            this._quoteService = quoteService;
            // Keys are the labels offered for choice, and values are compared with
            // QuoteBillInfo.Status. The "全部" entry maps to an empty string, which FilterItem
            // treats as no status filter.
            this.BillStatuses = new Dictionary<string, string>() { { "全部", "" }, { "已完成", "已订购" }, { "未完成", "未订购" } };
            
        }

        public override string DisplayName
        {
            get { return "请选择报价单"; }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // If any loaded bill has status "未订购", filtering starts on that status; otherwise it
            // starts on the empty value and every bill shows.
            this.BillStatus = _infos.Any(r => r.Status == this.BillStatuses["未完成"]) ? this.BillStatuses["未完成"] : this.BillStatuses["全部"];
            this.FilterInfos();
        }
        protected override bool FilterItem(BillInfo info)
        {
            QuoteBillInfo quoteBillInfo = info as QuoteBillInfo;
            if (!this.BillStatus.IsNullOrEmpty())
            {
                if (quoteBillInfo.Status != this.BillStatus)
                {
                    return false;
                }

            }
            if (!this.SearchString.IsNullOrEmpty())
            {
                // A bill is dropped only when neither field contains the text, so a match in
                // either the bill number or the inquiry title keeps it.
                if (!quoteBillInfo.BillNo.CompareContains(SearchString) && !quoteBillInfo.InquireTitle.CompareContains(SearchString))
                {
                    return false;
                }
            }
            return true;
        }

        public override void Read(QuoteBillInfo currentInfo)
        {
            ViewManager.ShowDetailDialog<IOnlyReadQuoteBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly, currentInfo);
        }

        public virtual void ReadSupplier(QuoteBillInfo currentInfo)
        {
            // The dialog receives the bill's SupplierInfo, not the bill itself.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly, currentInfo.SupplierInfo);
        }
    }
}
