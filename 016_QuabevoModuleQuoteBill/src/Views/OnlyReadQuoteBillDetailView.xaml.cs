using System.Windows;
using System.Windows.Controls;
using Quabevo.Module.Product.Views;
using Quabevo.Module.Supplier.Models;
using Quabevo.Module.QuoteBill.Models;
using Quabevo.Module.Product.Models;
using Quabevo.Core.Functions.ContextFunc;
using Quabevo.Module.Home.Views;
using Quabevo.Domain.Modules.Supplier;
using Quabevo.Module.QuoteBill.Extensions;
using Quabevo.Module.QuoteBill.Model;
using Quabevo.Module.QuoteBill.Validations;
using ET5.BillCommonModels.UiModel;
using Quabevo.Module.BaseBill.Helper;
using Quabevo.Module.Supplier.Events;
using Quabevo.Module.Product.Events;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Core.Functions;
using Quabevo.Domain.Infrastructure.CodeGenerator;
using Quabevo.Domain.Modules.Security;
using ET5.QuoteBill.Events;
using Quabevo.Module.Purchaser.Views;
using Quabevo.Module.InquireBill.Models;
using Quabevo.Module.QuoteBill.Executors;

namespace Quabevo.Module.QuoteBill.Views
{
	/// <summary>
	/// OnlyReadQuoteBillDetailView.xaml 的交互逻辑
	/// </summary>
	public partial class OnlyReadQuoteBillDetailView : Window
	{
		/// <summary>
		/// The XAML fields (inquireProdDataGrid, btnExpander, Provinces, cmbCity,
		/// lsbCoreAttachments) stay null until InitializeComponent runs.
		/// </summary>
		public OnlyReadQuoteBillDetailView()
		{
			// This must run before any code touches those named controls. In the markup the grid
			// and both text fields are read-only.
			this.InitializeComponent();
		}
	}
}
