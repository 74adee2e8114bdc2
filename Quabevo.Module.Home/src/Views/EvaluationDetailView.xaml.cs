/*
 * Code-behind for a WPF window that only loads its XAML-defined content when constructed.
 */
using System.Windows;

namespace Quabevo.Module.Home.Views
{
    /// <summary>
    /// EvaluationDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class EvaluationDetailView : Window
    {
        public EvaluationDetailView()
        {
            // Builds the controls declared in the XAML; without it the window stays empty.
            InitializeComponent();
        }
    }
}
