/*
 * Code-behind for a list view; its constructor loads the XAML markup and nothing else.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// ChildAccountListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ChildAccountListManagerView
    {
        public ChildAccountListManagerView()
        {
            InitializeComponent();
        }
    }
}
