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
        /// The XAML holds only an empty grid, so nothing here binds by name.
        /// </summary>
        public PrintTemplateVipView()
        {
            InitializeComponent();
        }
    }
}
