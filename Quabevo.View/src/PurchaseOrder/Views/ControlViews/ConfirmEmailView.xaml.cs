namespace Quabevo.View.PurchaseOrder.Views.ControlViews
{
    /// <summary>
    /// The e-mail confirmation before an order goes to the supplier, found by Caliburn.Micro for
    /// ConfirmEmailViewModel.
    /// </summary>
    public partial class ConfirmEmailView : System.Windows.Window
    {
        public ConfirmEmailView()
        {
            InitializeComponent();
        }
    }
}
