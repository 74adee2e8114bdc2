/*
 * Code-behind for a demo data window; the constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using Caliburn.Micro;

namespace Quabevo.Shell.Views.GenericViews
{
    /// <summary>
    /// DemoDataShowerView.xaml 的交互逻辑
    /// </summary>
    public partial class DemoDataShowerView : Window
    {
        public DemoDataShowerView()
        {
            InitializeComponent();
        }
    }
}
