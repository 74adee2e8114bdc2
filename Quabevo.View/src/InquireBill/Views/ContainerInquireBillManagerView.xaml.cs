/*
 * Code-behind for the ContainerInquireBillManagerView user control. Its constructor only loads the
 * XAML through InitializeComponent and adds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.View.InquireBill.Views
{
    /// <summary>
    /// ContainerInquireBillManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerInquireBillManagerView : System.Windows.Controls.UserControl
    {
        public ContainerInquireBillManagerView()
        {
            InitializeComponent();
        }
    }
}
