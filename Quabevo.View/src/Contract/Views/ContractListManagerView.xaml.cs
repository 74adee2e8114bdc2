/*
 * Code-behind for the contract list view. Its one added behaviour opens the advanced search area
 * when the "more" button is checked.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.View.Contract.ViewModels;
using Quabevo.View.Interface.Contract;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Common;
using Quabevo.View.Base.Common;

namespace Quabevo.View.Contract.Views
{
    /// <summary>
    /// ContractListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContractListManagerView : UserControl
    {
        public ContractListManagerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 高级搜索按钮Checked事件
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {

            // Finds the panel by its element name inside SearchControl's visual tree, so renaming
            // "SearchPanel" in the template, or using a different panel type, makes this return
            // null.
            var stackPanel = CommonVisualTreeHelper.GetVisualChildByName(SearchControl, "SearchPanel") as Quabevo.Core.WPF.Infrastructure.Controls.FlowWrapPanel;

            // If the template has not built the panel yet, or it is not found, the click does
            // nothing instead of throwing.
            if (stackPanel == null)
                return;

            SearchPanelAnimation.Expand(stackPanel);
        }
    }
}
