/*
 * Shows inquiry bills as a read-only list to pick from, with a read-only detail view and a quote
 * comparison. Read opens the given bill in a read-only dialog. CompareQuotaion fetches the
 * repository's copy of the current bill and opens the comparison view for it, unless that copy is
 * null or marked deleted. FilterInfos narrows the collection view by bill number or title when
 * Return is pressed, or when it is called without an event.
 */
namespace Quabevo.Module.InquireBill.ViewModels
{
    using System.Windows.Input;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Domain.Modules.Bills;
    using Quabevo.Module.Bill.Base;
    using Quabevo.Module.Interface.InquireBill.Repositories;
    using Quabevo.Module.Interface.InquireBill.ViewModels;
    using Quabevo.Shell.Interface.ViewModels;

    /// <summary>
    /// 询价单选择ViewModel
    /// </summary>
    class InquireBillSelectionListManagerViewModel : BillReadOnlyListManagerViewModel<InquireBillInfo>, IInquireBillSelectionListManagerViewModel
    {
        /// <summary>
        /// DisplayName
        /// </summary>
        /// <returns>string</returns>
        public override string DisplayName
        {
            get
            {
                return "请选择询价单";
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="inquireBillRepository">询价记录Repository</param>
        public InquireBillSelectionListManagerViewModel(IInquireBillRepository inquireBillRepository)
        {
            // The repository goes into the inherited _repository field, which CompareQuotaion
            // reads.
            this._repository = inquireBillRepository;
        }

        /// <summary>
        /// 读取单据详细信息
        /// </summary>
        /// <param name="currentInfo">当前对象</param>
        public override void Read(InquireBillInfo currentInfo)
        {
            ViewManager.ShowDetailDialog<IOnlyReadInquireBillDetailViewModel>(DetailViewModelMode.ReadOnlyReadOnly, currentInfo);
        }

        /// <summary>
        /// 比较
        /// </summary>
        public void CompareQuotaion()
        {
            // The comparison uses the repository's copy of the selected bill rather than the list
            // item itself; a null copy or a deleted one ends the call without opening anything.
            var info = this._repository.GetMirror<InquireBillInfo>(this.GetCurrentInfo());
            if (info == null)
            {
                return;
            }

            if (info.IsDeleted)
            {
                return;
            }

            ViewManager.ShowDetail<ICompareQuotaionViewModel>(DetailViewModelMode.ReadOnlyReadOnly, info);
        }

        /// <summary>
        /// 执行按关键字过滤
        /// </summary>
        /// <param name="e">KeyEvent</param>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // A key event only triggers filtering on Return, but a call with no event always
            // filters; nothing happens before the collection view exists.
            if ((e != null && e.Key != Key.Return) || this.InfoCollectionView == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(this.SearchString))
            {
                // A null filter clears filtering, so an empty search shows every bill again.
                this.InfoCollectionViewFilter(null);
            }
            else
            {
                // A bill stays visible if either its number or its title contains SearchString;
                // for example, searching "A1" keeps a bill whose number includes "A1" even when
                // its title does not.
                this.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, InquireBillInfo>(
                    info => info.BillNo.CompareContains(this.SearchString) ||
                            info.BillTitle.CompareContains(this.SearchString)));
            }
        }
    }
}
