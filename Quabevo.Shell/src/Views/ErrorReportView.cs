/*
 * Code-behind for an error report window whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using Caliburn.Micro;

namespace Quabevo.Shell.Views
{
    /// <summary>
    /// ErrorReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorReportView : Window
    {
        public ErrorReportView()
        {
            InitializeComponent();
        }
    }
}
