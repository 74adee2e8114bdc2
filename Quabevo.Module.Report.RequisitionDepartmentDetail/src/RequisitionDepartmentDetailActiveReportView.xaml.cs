/*
 * WPF code-behind for the department requisition tracking report view; its constructor body is
 * empty and does no setup of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
namespace Quabevo.Module.Report.RequisitionDepartmentDetail
{
    public partial class RequisitionDepartmentDetailActiveReportView : UserControl
    {
        public RequisitionDepartmentDetailActiveReportView()
        { 
        }
    }
}
