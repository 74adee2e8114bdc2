/*
 * Code-behind for a user control with no logic of its own; the constructor just builds the
 * XAML-defined content through InitializeComponent.
 */
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// 请购部门列表
    /// </summary>
    public partial class PurchaseRequisitionDepartmentListManagerView : UserControl
    {
        public PurchaseRequisitionDepartmentListManagerView()
        {
            InitializeComponent();
        }
    }
}
