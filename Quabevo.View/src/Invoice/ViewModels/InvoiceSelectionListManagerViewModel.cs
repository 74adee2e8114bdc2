/*
 * Backs a single-pick invoice list. Search text narrows the inherited collection view to invoices
 * whose InvoiceNo contains it, ignoring case. Confirming passes the current item to
 * SelectedAction. Filtering runs on Enter, or whenever the method is called with no key event.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.View.Interface.Invoice;

namespace Quabevo.View.Invoice.ViewModels
{
    public class InvoiceSelectionListManagerViewModel : ReadOnlyMultiSelectionViewModel<InvoiceBillInfo>, IInvoiceSelectionListManagerViewModel
    {
        #region 服务
        
        private Data.Service.Interface.IInvoiceService InvoiceService;
        #endregion
        #region 构造函数
        public InvoiceSelectionListManagerViewModel(Data.Service.Interface.IInvoiceService _invoiceService)
        {
            InvoiceService = _invoiceService;
        }
        #endregion
              
        #region 属性

        public override string DisplayName
        {
            get
            {
                return "请选择发票记录";
            }
        }
        #endregion
        #region 方法
        
        public override void ConfirmSelected()
        {
            SelectedAction(GetCurrentInfo());
        }

        //************************************
        // 方法名称:    FilterInfos
        // 功能描述:    过滤选项卡列表集合
        // 参数:        e  KeyEventArgs  键盘操作参数
        // 返回值:      void
        //************************************
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // && binds tighter than ||, so the method returns on any key other than Enter, or when
            // no collection view exists yet. A null e, meaning a call from code, always proceeds
            // once the view exists.
            if (e!=null && e.Key != Key.Return || InfoCollectionView == null)
                return;

            // An empty search string clears the filter, so every invoice shows again.
            if (SearchString.IsNullOrEmpty())
                InfoCollectionViewFilter(null);
            else
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, InvoiceBillInfo>(info =>
                {
                    // Both sides are lowercased, so the search "ab12" matches the invoice number
                    // "AB123".
                    if (info.InvoiceNo.ToLower().Contains(SearchString.ToLower()))
                    {
                        return true;
                    }
                    return false;
                }));

            base.FilterInfos(e);
           
        }
           
        #endregion
    }
}
