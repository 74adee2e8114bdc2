/*
 * Code-behind for the supplier detail view, whose constructor only builds the XAML-defined
 * content; the class adds no logic of its own.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.Container;
using Quabevo.View.Interface.Common;



namespace Quabevo.View.Supplier.Views
{
    /// <summary>
    /// SupplierDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierDetailView 
    {
        public SupplierDetailView()
        {
            InitializeComponent();
        }
    }
}
