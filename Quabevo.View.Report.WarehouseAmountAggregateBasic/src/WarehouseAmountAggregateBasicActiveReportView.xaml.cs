using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Action = System.Action;



namespace Quabevo.View.Report.WarehouseAmountAggregateBasic
{
    public partial class WarehouseAmountAggregateBasicActiveReportView : UserControl
    {
    }
}
