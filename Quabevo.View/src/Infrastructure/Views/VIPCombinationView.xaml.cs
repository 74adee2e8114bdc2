/*
 * Modal dialog: static Show creates an instance and blocks in ShowDialog until it closes; one
 * click handler closes it, the other opens a contact link.
 */
using System.Windows;
using System.Diagnostics;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// Interaction logic for VipCombinationView.xaml
    /// </summary>
    public partial class VipCombinationView
    {
        public VipCombinationView()
        {
            InitializeComponent();
        }

        private void KnowClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ContactClick(object sender, RoutedEventArgs e)
        {
            const string url = "http://wpa.qq.com/msgrd?v=3&uin=123456789&site=qq&menu=yes";

            try
            {
                // The shell opens the URL with its registered handler; any failure is swallowed
                // and the dialog stays open.
                Process.Start(url);
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch { }
            // ReSharper restore EmptyGeneralCatchClause
        }

        public static void Show()
        {
            var dialog = new VipCombinationView();
            dialog.ShowDialog();
        }
    }
}
