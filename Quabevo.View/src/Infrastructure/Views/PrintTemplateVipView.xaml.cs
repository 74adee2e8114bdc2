using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Behaviors;
using Microsoft.Windows.Controls;
using Quabevo.Core.WPF.Common;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// 打印模板详细页面(会员专用)
    /// </summary>
    public partial class PrintTemplateVipView
    {
        /// <summary>
        /// The buttons bind by name to the view model's actions, the grid to its list.
        /// </summary>
        public PrintTemplateVipView()
        {
            InitializeComponent();
        }
    }
}
