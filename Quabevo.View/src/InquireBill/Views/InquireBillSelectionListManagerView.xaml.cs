/*
 * Code-behind for a user control with no logic of its own; the constructor only loads the
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Net.NetworkInformation;
using Quabevo.Core.Infrastructure.Helpers;

namespace Quabevo.View.InquireBill.Views
{
    /// <summary>
    /// InquireBillSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class InquireBillSelectionListManagerView : UserControl
    {
        public InquireBillSelectionListManagerView()
        {
            InitializeComponent();

        }
    }
}
