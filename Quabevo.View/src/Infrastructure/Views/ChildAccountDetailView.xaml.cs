/*
 * Code-behind whose constructor only loads the view declared in the matching XAML.
 */
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// ChildAccountDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ChildAccountDetailView
    {
        public ChildAccountDetailView()
        {
            InitializeComponent();
        }
    }
}
