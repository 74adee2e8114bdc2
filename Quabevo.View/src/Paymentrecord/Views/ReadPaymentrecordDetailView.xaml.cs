/*
 * Read-only payment-record detail control whose code-behind only loads its XAML; display and data
 * come from markup bindings.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Quabevo.View.Paymentrecord.Views
{
    /// <summary>
    /// 只读的支付单详细
    /// </summary>
    public partial class ReadPaymentrecordDetailView : UserControl
    {
        public ReadPaymentrecordDetailView()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
