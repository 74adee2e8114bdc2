using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Common.Navigation;
using Quabevo.Core.WPF.Infrastructure.View;
using Quabevo.Core.WPF.Infrastructure.Views.Controls;
using Quabevo.Module.Interface.QuoteBill.Views;
using System.Reflection;
using Quabevo.Core.Infrastructure.Components;
using Quabevo.Core.Infrastructure.Events;
using Quabevo.Core.Infrastructure.Services;
using Quabevo.Core.NH.Datatables;
using Quabevo.Core.WPF.Common.ViewModels;
using Quabevo.Domain.Modules;
using Quabevo.Module.Interface.BaseBill.Views;
using Quabevo.Module.QuoteBill.ViewModels;
using Quabevo.Module.Repository.Interface.BaseBill.Datatables;
using Quabevo.Module.Interface.Supplier.Views;
using Caliburn.Micro;
using Quabevo.Module.Interface.Product.Views;
using Quabevo.Module.Interface.PurchaseOrder.Views;
using Quabevo.Module.Interface.Home.Views;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Module.QuoteBill.Views
{
    /// <summary>
    /// QuoteBillListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class QuoteBillListManagerView : UserControl
    {
        /// <summary>
        /// The constructor only loads the XAML. The date pickers, grid and buttons get no handlers
        /// here.
        /// </summary>
        public QuoteBillListManagerView()
        {
            // Must run before any access to the named fields such as root, billDate1 or btnOrder,
            // because they stay null until this call.
            this.InitializeComponent();
            
        }
    }
}
