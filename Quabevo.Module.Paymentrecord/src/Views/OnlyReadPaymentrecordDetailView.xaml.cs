/*
 * WPF window code-behind that adds no behavior beyond loading its XAML layout at construction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.Module.Paymentrecord.Views
{
    /// <summary>
    /// OnlyReadPaymentrecordDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class OnlyReadPaymentrecordDetailView : Window
    {
        public OnlyReadPaymentrecordDetailView()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
