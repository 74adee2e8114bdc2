/*
 * Read-only list of quote bills for picking one, shown under a fixed display title. Read and
 * ReadSupplier open read-only detail dialogs for the bill or for its supplier. FilterInfos narrows
 * the list by the search text.
 */
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.Module.QuoteBill.ViewModels
{
    /// <summary>
    /// 启动界面读报价单清单列表视图模型
    /// </summary>
    class QuoteBillSelectionListManagerViewModel : BillReadOnlyListManagerViewModel<QuoteBillInfo>, IQuoteBillSelectionListManagerViewModel
    {
        #region 重载
        public override string DisplayName
        {
            get
            {
                return "请选择报价单";
            }

        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="quoteBillRepository"></param>
        public QuoteBillSelectionListManagerViewModel(IQuoteBillRepository quoteBillRepository)
        {
            // The repository goes into the inherited _repository field, not into a field of this
            // class.
            this._repository = quoteBillRepository;
        }

        public override void Read(QuoteBillInfo currentInfo)
        {
            ViewManager.ShowDetailDialog<IOnlyReadQuoteBillDetailViewModel>(DetailViewModelMode.OnlyRead, currentInfo);
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // When a key event is passed, only Enter goes on. With no event (the default),
            // filtering runs at once. Nothing happens while InfoCollectionView is null.
            if ((e != null && e.Key != Key.Return) || (this.InfoCollectionView == null))
                return;

            if (string.IsNullOrEmpty(this.SearchString))
            {
                // A null filter shows every item again.
                this.InfoCollectionViewFilter(null);
            }
            else
            {
                // A bill stays when its BillNo matches the search text, or when its SuperiorInfo,
                // read as an InquireBillInfo, has a matching BillTitle.
                this.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, QuoteBillInfo>(info => info.BillNo.CompareContains(this.SearchString) || info.SuperiorInfo.SaftyGetProperty<bool, InquireBillInfo>(i => i.BillTitle.CompareContains(this.SearchString))));
            }
        }

        /// <summary>
        /// 读取供应商信息
        /// </summary>
        /// <param name="currentInfo"></param>
        public virtual void ReadSupplier(QuoteBillInfo currentInfo)
        {
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.OnlyRead, currentInfo.SupplierInfo);
        }
    }
}
