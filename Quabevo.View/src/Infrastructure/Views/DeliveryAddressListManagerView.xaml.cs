namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// The delivery-address list, found by Caliburn.Micro for DeliveryAddressListManagerViewModel.
    /// </summary>
    public partial class DeliveryAddressListManagerView : System.Windows.Window
    {
        public DeliveryAddressListManagerView()
        {
            InitializeComponent();
        }
    }
}
