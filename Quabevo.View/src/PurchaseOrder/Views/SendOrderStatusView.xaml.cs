using System.Windows;

namespace Quabevo.View.PurchaseOrder.Views
{
	/// <summary>
	/// Interaction logic for SendOrderStatusView.xaml
	/// </summary>
	public partial class SendOrderStatusView : Window
	{
		/// <summary>
		/// Code-behind only builds the window; the send-status view model drives it.
		/// </summary>
		public SendOrderStatusView()
		{
			this.InitializeComponent();
		}
	}
}
