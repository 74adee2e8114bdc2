/*
 * Code-behind for the CompareQuotaionView user control. The constructor only calls
 * InitializeComponent to load its XAML, and no event handlers or other logic are declared.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Special.Theme.Views;
using UserControl = System.Windows.Controls.UserControl;

namespace Quabevo.View.InquireBill.Views
{
    /// <summary>
    /// CompareQuotaionView.xaml 的交互逻辑
    /// </summary>
    public partial class CompareQuotaionView : UserControl
    {
        public CompareQuotaionView()
        {
            InitializeComponent();
        }
    }
}
