/*
 * Code-behind for a WPF user control; the class adds no logic of its own, and its constructor only
 * builds the visual tree declared in the companion XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Caliburn.Micro;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.ViewModelComponent;
using GrapeCity.ActiveReports.Viewer;
using Quabevo.View.Interface;
using Microsoft.Win32;
using Quabevo.Data.Entity.Report;


namespace Quabevo.View.Report.ProductPurchaseOrderDetail
{
    public partial class ProductPurchaseOrderDetailActiveReportView : UserControl
    {
        public ProductPurchaseOrderDetailActiveReportView()
        {
            // Loads the XAML and assigns named elements, so any code touching those elements must
            // come after this call or it finds them null.
            InitializeComponent();
        }
    }
}
