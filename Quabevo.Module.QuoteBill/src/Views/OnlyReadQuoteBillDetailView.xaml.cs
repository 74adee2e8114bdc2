/*
 * Code-behind for a window whose only logic is loading its XAML-defined layout through
 * InitializeComponent in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Module.Product.Views;
using Quabevo.Module.Home.Views;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.QuoteBill.Views
{
	/// <summary>
	/// OnlyReadQuoteBillDetailView.xaml 的交互逻辑
	/// </summary>
	public partial class OnlyReadQuoteBillDetailView : Window
	{
		public OnlyReadQuoteBillDetailView()
		{
			this.InitializeComponent();
		}
	}
}
