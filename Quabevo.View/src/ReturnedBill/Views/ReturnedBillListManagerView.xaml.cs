using System.Windows.Controls;
using System.Windows;

namespace Quabevo.View.ReturnedBill.Views
{
	/// <summary>
	/// ReturnedBillListManagerView.xaml 的交互逻辑
	/// </summary>
	public partial class ReturnedBillListManagerView : UserControl
	{
		/// <summary>
		/// The view holds no logic of its own. The grid and buttons are bound by name to the view
		/// model.
		/// </summary>
		public ReturnedBillListManagerView()
		{
			// Required to initialize variables
			InitializeComponent();          
		}
	}
}
