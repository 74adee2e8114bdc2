namespace Quabevo.Module.PurchaseOrder.Views
{
    using System.Windows;

    /// <summary>
    /// SendOrderStatusView.xaml 的交互逻辑
    /// </summary>
    public partial class SendOrderStatusView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SendOrderStatusView" /> class.
        /// </summary>
        public SendOrderStatusView()
        {
            // The XAML holds only an empty grid, so nothing here is named.
            this.InitializeComponent();
        }
    }
}
