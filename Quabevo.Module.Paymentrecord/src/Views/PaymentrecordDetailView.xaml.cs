/*
 * WPF user control whose layout lives in its XAML markup; the code-behind only loads that markup.
 */
using System.Windows.Controls;
namespace Quabevo.Module.Paymentrecord.Views
{
    /// <summary>
    /// PaymentrecordDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class PaymentrecordDetailView : UserControl
    {
        public PaymentrecordDetailView()
        {
            // Builds the element tree declared in the XAML; without this call the control shows
            // nothing.
            this.InitializeComponent();
        }
    }
}
