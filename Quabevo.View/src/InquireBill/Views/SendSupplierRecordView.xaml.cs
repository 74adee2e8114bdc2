/*
 * Code-behind for a window whose layout and bindings live wholly in XAML; the constructor only
 * calls InitializeComponent to build it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.InquireBill.Views
{
    /// <summary>
    /// SendSupplierRecordView.xaml 的交互逻辑
    /// </summary>
    public partial class SendSupplierRecordView : Window
    {
        public SendSupplierRecordView()
        {
            InitializeComponent();
        }
    }
}
