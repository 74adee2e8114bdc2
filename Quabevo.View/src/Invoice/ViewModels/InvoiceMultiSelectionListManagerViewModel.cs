/*
 * Backs an invoice selection dialog. Select toggles invoices in SelectedInfos, Cancel reports null
 * through SelectedAction, and FilterInfos narrows the list by InvoiceNo when Enter is pressed.
 */
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.View.Interface.Invoice;

namespace Quabevo.View.Invoice.ViewModels
{
    /// <summary>
    /// 发票多选viewmodel
    /// </summary>
    public class InvoiceMultiSelectionListManagerViewModel :
        ReadOnlyMultiSelectionViewModel<InvoiceBillInfo>, IInvoiceMultiSelectionListManagerViewModel
    {
        /// <summary>
        /// The display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "请选择发票记录";
            }
        }

        /// <summary>
        /// 勾选/取消勾选发票（按InvoiceNo匹配），确定时传出SelectedInfos
        /// </summary>
        public void Select(InvoiceBillInfo info)
        {
            // Matching is by InvoiceNo, so a different instance with the same number counts as
            // already selected and is removed.
            var selectedInfo = SelectedInfos.FirstOrDefault(x => x.InvoiceNo == info.InvoiceNo);
            if (selectedInfo == null)
                SelectedInfos.Add(info);
            else
                SelectedInfos.Remove(selectedInfo);
            // IsSelected becomes true only when this call added the invoice.
            info.IsSelected = selectedInfo == null;
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public override void Cancel()
        {
            if (SelectedAction != null)
                SelectedAction(null);
        }

        /// <summary>
        /// reset the filter
        /// </summary>
        /// <param name="e">keyboard event</param>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Filtering runs only on Return or on a call without a key event.
            if (e != null && e.Key != Key.Return)
                return ;
            if (InfoCollectionView == null)
                return ;

            if (SearchString.IsNullOrEmpty())
            {
                // An empty search string clears the filter so every invoice shows.
                InfoCollectionViewFilter(null);
            }
            else
            {
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, InvoiceBillInfo>(info =>
                {
                    // Case-insensitive substring match: "ab" keeps "INV-AB12".
                    if (!info.InvoiceNo.ToLower().Contains(SearchString.ToLower()))
                        return false;

                    return true;
                }));
            }
            base.FilterInfos(e);
        }
    }
}
