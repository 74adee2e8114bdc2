/*
 * Code-behind of a WPF user control whose only behavior is loading the layout declared in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;

namespace Quabevo.View.PurchaseOrderBill.ViewModels
{
    /// <summary>
    /// 采购订单详情(部分只读)
    /// </summary>
    public partial class PartReadPurchaseOrderBillDetailView : UserControl
    {
        public PartReadPurchaseOrderBillDetailView()
        {
            // Without this call, the elements declared in the XAML are never created.
            InitializeComponent();
        }
    }
}
