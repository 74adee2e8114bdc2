/*
 * WPF code-behind whose constructor only loads the layout declared in the matching XAML markup.
 */
using System.Windows;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.WarehouseBill.ViewModels;

namespace Quabevo.View.WarehouseBill.Views {
    public partial class WarehouseInfoDetailView {
        public WarehouseInfoDetailView() {
            InitializeComponent();
        }
    }
}
