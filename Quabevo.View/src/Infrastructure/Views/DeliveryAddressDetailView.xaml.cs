using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// One delivery address, found by Caliburn.Micro for DeliveryAddressDetailViewModel.
    /// </summary>
    public partial class DeliveryAddressDetailView : UserControl
    {
        public DeliveryAddressDetailView()
        {
            InitializeComponent();
        }
    }
}
