/*
 * Code-behind for the home report manager view; it keeps the image inside a tooltip showing the
 * same picture as its image.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace Quabevo.View.Report.Views
{
    public partial class HomeReportManagerView : UserControl
    {
        public HomeReportManagerView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Runs when a binding on the image updates its target: copies the image's Source into the
        /// first child of the tooltip's Grid, and does nothing if the sender, tooltip, content or
        /// that child is not of the expected type.
        /// </summary>
        private void NetWorkImage_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            Image source = sender as Image;
            if (source != null)
            {
                ToolTip toolTip = source.ToolTip as ToolTip;
                if (toolTip != null)
                {
                    Grid toolTipContent = toolTip.Content as Grid;
                    if (toolTipContent != null)
                    {
                        Image tipContentImg = toolTipContent.Children[0] as Image;
                        if (tipContentImg != null)
                            tipContentImg.Source = source.Source;
                    }
                }
            }
        }
    }
}
