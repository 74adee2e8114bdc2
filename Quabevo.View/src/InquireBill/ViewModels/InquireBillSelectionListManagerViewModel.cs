/*
 * Shows inquire bills in a read-only list for picking one, with a search filter. Confirming a pick
 * first loads that bill's products from the inquire service, so the bill the base confirm passes
 * on carries them. Read opens the bill in a read-only dialog, and CompareQuotaion opens a quote
 * comparison for the bill's mirror copy. FilterInfos matches the search text against bill number
 * and title.
 */
using Quabevo.Data.Entity;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.InquireBill;
using Quabevo.Core.Infrastructure.Extensions;
using System;
using System.Windows.Input;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.View.InquireBill.ViewModels
{
    internal class InquireBillSelectionListManagerViewModel
        : BillReadOnlyListManagerViewModel<InquireBillInfo>, IInquireBillSelectionListManagerViewModel
    {
        private IInquireService _inquireService;

        public override string DisplayName
        {
            get { return "请选择询价单"; }
        }
        public InquireBillSelectionListManagerViewModel(IInquireService inquireService)
        {
            _inquireService = inquireService;
        }
        public override void ConfirmSelected()
        {
            // List rows are held without their products, so they are fetched by bill number here,
            // before the base confirm passes the bill on.
            var info = GetCurrentInfo();
            info.ProdInfos = _inquireService.GetProdInfoOfBills(info.BillNo);
            base.ConfirmSelected();
        }
        public override void Read(InquireBillInfo currentInfo)
        {
            ViewManager.ShowDetailDialog<IOnlyReadInquireBillDetailViewModel>(
                Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly,
                currentInfo);
        }
        public void CompareQuotaion()
        {
            var info = _inquireService.GetMirror(GetCurrentInfo(), true);
            // No comparison is shown when the service returns no mirror or the mirror is marked
            // deleted.
            if (info == null)
                return;
            if (info.IsDeleted)
                return;
            ViewManager.ShowDetail<ICompareQuotaionViewModel>(
                Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly,
                info);
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // A key event filters only on Enter; a call with no event filters at once, and empty
            // search text removes the filter.
            if (e != null && e.Key != Key.Return)
                return;
            if (InfoCollectionView == null)
                return;
            if (String.IsNullOrEmpty(SearchString))
            {
                InfoCollectionViewFilter(null);
                return;
            }
            InfoCollectionViewFilter(
                p => p.SaftyGetProperty<bool, InquireBillInfo>(
                    info => info.BillNo.CompareContains(SearchString) ||
                        info.BillTitle.CompareContains(SearchString))
                );
        }
    }
}
