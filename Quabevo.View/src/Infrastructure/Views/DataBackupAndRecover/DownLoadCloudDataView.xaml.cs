/*
 * Code-behind window whose constructor only loads the XAML-defined layout.
 */
using System.Windows;

namespace Quabevo.View.Infrastructure.Views.DataBackupAndRecover
{
    public partial class DownLoadCloudDataView : Window
    {
        public DownLoadCloudDataView()
        {
            InitializeComponent();
        }
    }
}
