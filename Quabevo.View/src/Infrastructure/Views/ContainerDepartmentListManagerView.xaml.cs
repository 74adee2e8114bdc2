/*
 * Code-behind for a user control whose content comes from its XAML; the constructor only loads
 * that markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// 部门与员工：左侧树选择部门列表或员工列表
    /// </summary>
    public partial class ContainerDepartmentListManagerView : UserControl
    {
        public ContainerDepartmentListManagerView()
        {
            InitializeComponent();
        }
    }
}
