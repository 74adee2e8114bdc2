/*
 * Detail control whose code-behind only loads its XAML, leaving layout and behavior to markup and
 * bindings.
 */
using System.Windows.Controls;

namespace Quabevo.View.Paymentrecord.Views
{
    /// <summary>
    /// PaymentrecordDetailView
    /// </summary>
    public partial class PaymentrecordDetailView : UserControl
    {
        public PaymentrecordDetailView()
        {
            this.InitializeComponent();
        }
    }
}
