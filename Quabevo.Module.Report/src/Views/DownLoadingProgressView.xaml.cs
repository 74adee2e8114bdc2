/*
 * Code-behind for the download progress user control; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Report.Views
{
    /// <summary>
    /// DownLoadingProgressView.xaml の相互作用ロジック
    /// </summary>
    public partial class DownLoadingProgressView : UserControl
    {
        public DownLoadingProgressView()
        {
            InitializeComponent();
        }
    }
}
