/*
 * Code-behind for the PartReadInquireBillDetailView user control, with no fields or event handlers
 * of its own. Its constructor only calls InitializeComponent, which loads the control's XAML
 * layout and bindings. The data it shows comes from whatever DataContext is set on the control.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Infrastructure.Behaviors;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Microsoft.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGridSelectionMode = System.Windows.Controls.DataGridSelectionMode;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using ImageButton = Quabevo.Core.WPF.Infrastructure.Controls.ImageButton;
using TreeView = System.Windows.Controls.TreeView;
using Image = System.Windows.Controls.Image;
using Quabevo.Special.Theme.Views;
using DataGridColumn = Microsoft.Windows.Controls.DataGridColumn;

namespace Quabevo.View.InquireBill.Views
{ 
    /// <summary>
    /// PartReadInquireBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class PartReadInquireBillDetailView : System.Windows.Controls.UserControl
    {
        public PartReadInquireBillDetailView()
        {
            InitializeComponent();
        }
    }
}
