/*
 * Code-behind for a WPF user control: whenever a binding updates an Image, that Image's picture is
 * copied into the image inside its Grid tooltip, so the tooltip shows it too.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Quabevo.Module.Report.Views
{
    /// <summary>
    /// HomeReportManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class HomeReportManagerView : UserControl
    {
        public HomeReportManagerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each cast is checked, so a sender, tooltip or content of another type changes nothing;
        /// the tooltip Grid's first child must be the Image that receives the source.
        /// </summary>
        private void NetWorkImage_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            var image=sender as Image;
            if (image != null)
            {
                var toolTip = image.ToolTip as ToolTip;
                if (toolTip != null)
                {
                    var grid = toolTip.Content as Grid;
                    if (grid != null)
                    {
                        var img = grid.Children[0] as Image;
                        if (img != null)
                        {
                            img.Source = image.Source;
                        }
                    }
                }
            }
        }
    }
}
