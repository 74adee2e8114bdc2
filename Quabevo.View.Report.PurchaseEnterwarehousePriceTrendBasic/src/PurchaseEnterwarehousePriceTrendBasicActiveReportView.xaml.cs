/*
 * Code-behind for the WPF user control that shows this report; its constructor only loads the
 * XAML-defined layout through InitializeComponent, so all visible content comes from the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Report.PurchaseEnterwarehousePriceTrendBasic.CustomOutput;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;

namespace Quabevo.View.Report.PurchaseEnterwarehousePriceTrendBasic
{
    public partial class PurchaseEnterwarehousePriceTrendBasicActiveReportView : UserControl
    {
        public PurchaseEnterwarehousePriceTrendBasicActiveReportView()
        {
            InitializeComponent();
        }
    }
}
