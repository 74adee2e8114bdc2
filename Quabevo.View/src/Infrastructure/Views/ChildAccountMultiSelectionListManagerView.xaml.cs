/*
 * Code-behind for a XAML view with no code-side logic beyond loading the markup.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Behaviors;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// ChildAccountMultiSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ChildAccountMultiSelectionListManagerView
    {
        public ChildAccountMultiSelectionListManagerView()
        {
            // Builds the declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
       
    }
}
