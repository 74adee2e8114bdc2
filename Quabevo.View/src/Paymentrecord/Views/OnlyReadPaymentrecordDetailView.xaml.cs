using System.Windows.Controls;
using System.Windows;

namespace Quabevo.View.Paymentrecord.Views
{
    /// <summary>
    /// 只读的支付单详细
    /// </summary>
    public partial class OnlyReadPaymentrecordDetailView : Window
    {
        /// <summary>
        /// Unlike ReadPaymentrecordDetailView this is a Window, so it has no back, modify or copy
        /// buttons.
        /// </summary>
        public OnlyReadPaymentrecordDetailView()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
