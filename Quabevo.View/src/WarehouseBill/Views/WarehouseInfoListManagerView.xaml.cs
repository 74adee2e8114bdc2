/*
 * WPF code-behind for a partial class whose constructor only builds the view declared in markup.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.WarehouseBill.ViewModels;
using Quabevo.Core.Infrastructure;

namespace Quabevo.View.WarehouseBill.Views {
    public partial class WarehouseInfoListManagerView {
        public WarehouseInfoListManagerView() {
            // Loads the XAML markup, so named elements are only assigned once this call returns.
            InitializeComponent();
        }
    }
}
