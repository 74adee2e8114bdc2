/*
 * Code-behind for the CommonParamListManagerView window; the constructor only loads its
 * XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// Interaction logic for CommonParamListManagerView.xaml
    /// </summary>
    public partial class CommonParamListManagerView : Window
    {
        public CommonParamListManagerView()
        {
            InitializeComponent();
        }
    }
}
