/*
 * Code-behind that only loads this control's XAML; its content and bindings live in the markup.
 */
using System.Windows.Controls;

namespace Quabevo.View.Paymentrecord.Views
{
    public partial class ContainerPaymentrecordManagerView : UserControl
    {
        public ContainerPaymentrecordManagerView()
        {
            this.InitializeComponent();
        }
    }
}
