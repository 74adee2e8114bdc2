/*
 * Modal window that shows an error text over an owner window; its button ends the application by
 * killing the current process.
 */
using System.Windows;
using System.Diagnostics;

namespace Quabevo.Tool.DataRepair.Specific
{
    public partial class ErrorReportView : Window
    {
        public ErrorReportView()
        {
            InitializeComponent();
        }

        public ErrorReportView(Window owner,string msg): this()
        {
            this.Owner = owner;
            this.Msg.Text = msg;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process myproc = System.Diagnostics.Process.GetCurrentProcess();
            // Kill stops the process at once, with no normal shutdown.
            myproc.Kill();
        }
    }
}
