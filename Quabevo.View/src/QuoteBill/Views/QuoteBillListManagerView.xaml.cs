using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Base.Common;

namespace Quabevo.View.QuoteBill.Views
{
    /// <summary>
    /// 报价单管理 的交互逻辑
    /// </summary>
    public partial class QuoteBillListManagerView : UserControl
    {
        public QuoteBillListManagerView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Animates the search panel's Height from its current rendered ActualHeight to the
        /// height its content needs when more search options are shown.
        /// </summary>
        private void BtnSearchMore_Onchecked(object sender, RoutedEventArgs e)
        {
            // 查找控件 SearchPanel
            FlowWrapPanel searchPanel = CommonVisualTreeHelper.GetVisualChildByName(this.SearchControl, "SearchPanel") as FlowWrapPanel;
            // Does nothing if the named panel is not found in the visual tree of the search
            // control.
            if (searchPanel == null)
            {
                return;
            }

            SearchPanelAnimation.Expand(searchPanel);
        }
    }
}
