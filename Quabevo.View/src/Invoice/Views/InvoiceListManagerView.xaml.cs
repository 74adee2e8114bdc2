/*
 * Code-behind for the invoice list view. Besides loading its XAML, it expands the search panel
 * when the search-more toggle is checked.
 */
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Invoice;
using Quabevo.View.Base.Common;
using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Invoice.Views
{
    /// <summary>
    /// InvoiceListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class InvoiceListManagerView : UserControl
    {
        public InvoiceListManagerView()
        {
            InitializeComponent();
        }

        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // Finds the child named SearchPanel inside SearchControl. If it is missing or is not a
            // FlowWrapPanel, nothing is animated.
            if (!(CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") is Core.WPF.Infrastructure.Controls.FlowWrapPanel panel))
                return;
            SearchPanelAnimation.Expand(panel);
        }
    }
}
