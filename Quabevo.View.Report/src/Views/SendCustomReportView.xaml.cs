/*
 * Window code-behind that only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Report.Views
{
    public partial class SendCustomReportView : Window
    {
        public SendCustomReportView()
        {
            InitializeComponent();
        }
    }
}
