/*
 * Code-behind that only builds the control's XAML-defined content through InitializeComponent and
 * adds no behaviour of its own.
 */
namespace Quabevo.View.Customer.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Quabevo.Core.WPF.Common.Extensions;
    using Quabevo.Core.WPF.Infrastructure.Controls;

    /// <summary>
    /// ReadCustomerDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadCustomerDetailView : UserControl
    {
        public ReadCustomerDetailView()
        {
            InitializeComponent();
        }
    }
}
