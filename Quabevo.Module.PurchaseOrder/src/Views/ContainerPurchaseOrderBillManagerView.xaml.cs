namespace Quabevo.Module.PurchaseOrder.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// ContainerPurchaseOrderBillManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerPurchaseOrderBillManagerView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerPurchaseOrderBillManagerView" /> class.
        /// </summary>
        public ContainerPurchaseOrderBillManagerView()
        {
            // The XAML places a group tree on the left and the active item beside it.
            this.InitializeComponent();
        }
    }
}
