/*
 * Code-behind for the relevant-bill window, which loads its XAML-defined content when constructed.
 */
using System.Windows;

namespace Quabevo.Module.Bill.Base.Views
{
	/// <summary>
	/// RelevantBillView.xaml 的交互逻辑
	/// </summary>
	public partial class RelevantBillView : Window
	{
		public RelevantBillView()
		{
			InitializeComponent();
		}
	}
}
