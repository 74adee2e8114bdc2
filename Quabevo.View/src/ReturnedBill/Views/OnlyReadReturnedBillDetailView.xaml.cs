/*
 * Code-behind for a window that only builds its XAML-defined content and adds no behaviour of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Module.Bill.Base.Views;
using Quabevo.Core.Common.Helpers;
using Quabevo.View.Interface.ReturnedBill;
using Quabevo.Module.Bill.Base;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.Returned;
using System.Windows.Controls.Primitives;
using Microsoft.Windows.Controls;

namespace Quabevo.View.ReturnedBill.Views
{
    /// <summary>
    /// OnlyReadReturnedBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class OnlyReadReturnedBillDetailView : Window
    {
        public OnlyReadReturnedBillDetailView()
        {
            // InitializeComponent creates the XAML-declared elements, so it must run before
            // anything uses them.
            InitializeComponent();
        }
    }
}
