/*
 * Code-behind of a WPF user control whose constructor just loads the XAML layout and adds no
 * behaviour of its own.
 */
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.Views
{
    /// <summary>
    /// SaleSendMessageView.xaml 的交互逻辑
    /// </summary>
    public partial class SaleSendMessageView : UserControl
    {
        public SaleSendMessageView()
        {
            // Builds the control's visual tree from the paired markup.
            InitializeComponent();

        }

    }
}
