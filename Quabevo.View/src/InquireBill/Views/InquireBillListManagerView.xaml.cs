/*
 * Code-behind for a user control that loads its XAML and, on the search-more checked event,
 * expands the panel found inside SearchControl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Base.Common;


namespace Quabevo.View.InquireBill.Views
{
    /// <summary>
    /// 询价列表管理view
    /// </summary>
    public partial class InquireBillListManagerView : UserControl
    {
        public InquireBillListManagerView()
        {
            InitializeComponent();
        }

        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // The as cast gives null both when no child is named SearchPanel and when that child
            // is not a FlowWrapPanel.
            var panel = CommonVisualTreeHelper.GetVisualChildByName(this.SearchControl, "SearchPanel") as FlowWrapPanel;
            #region 动画效果
            if (panel == null)
            {
                return;
            }
            SearchPanelAnimation.Expand(panel);
            #endregion
        }
    }
}
