/*
 * Payment-record list control that loads its XAML and, when the advanced-search toggle is checked,
 * looks up the search panel and animates it open.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Base.Common;

namespace Quabevo.View.Paymentrecord.Views
{
    /// <summary>
    /// PaymentrecordListManagerView
    /// </summary>
    public partial class PaymentrecordListManagerView : UserControl
    {
        public PaymentrecordListManagerView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 高级查询按钮选中进方法
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // The panel is found by its XAML name in the visual tree, so renaming it in markup
            // makes this lookup fail.
            FlowWrapPanel searchPanel = CommonVisualTreeHelper.GetVisualChildByName(this.SearchControl, "SearchPanel") as FlowWrapPanel;
            // This is null if no child has that name or the child is not a FlowWrapPanel, and then
            // the expand animation is skipped.
            if (searchPanel == null)
                return;
            SearchPanelAnimation.Expand(searchPanel);
        }
    }
}
