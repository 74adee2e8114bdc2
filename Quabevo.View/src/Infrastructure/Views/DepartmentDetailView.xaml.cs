/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// 部门新增、修改
    /// </summary>
    public partial class DepartmentDetailView : UserControl
    {
        public DepartmentDetailView()
        {
            InitializeComponent();
        }
    }
}
