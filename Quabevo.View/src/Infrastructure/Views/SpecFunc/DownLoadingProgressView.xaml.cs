/*
 * Code-behind for a user control whose constructor only loads its XAML; no progress logic is
 * defined in this code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Infrastructure.Views.SpecFunc
{
    /// <summary>
    /// DownLoadingProgressView.xaml 的交互逻辑
    /// </summary>
    public partial class DownLoadingProgressView : UserControl
    {
        public DownLoadingProgressView()
        {
            InitializeComponent();
        }
    }
}
