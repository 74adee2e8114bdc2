/*
 * Code-behind for the warehouse product detail report view; the partial class only builds its
 * markup-defined content.
 */
using System.Windows;
using System;
using System.Windows.Media.Animation;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Report.ViewModels;
using Action = System.Action;

namespace Quabevo.Module.Report.WarehouseProdDetail
{
	/// <summary>
	/// WarehouseProdDetailActiveReportView.xaml 的交互逻辑
	/// </summary>
	public partial class WarehouseProdDetailActiveReportView
	{
		public WarehouseProdDetailActiveReportView()
		{
			// InitializeComponent loads the markup half of this partial class, so controls named
			// there exist only after it returns.
			InitializeComponent();
		}
	}
}
