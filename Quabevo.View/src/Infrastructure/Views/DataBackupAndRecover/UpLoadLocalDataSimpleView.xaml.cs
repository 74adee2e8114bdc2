/*
 * Window that sets its HTML text block's width from the text length once loaded, then sizes itself
 * to fit.
 */
using Quabevo.Core.WPF.Infrastructure.Controls;
using System.Windows;
using System;

namespace Quabevo.View.Infrastructure.Views.DataBackupAndRecover
{
    /// <summary>
    /// UpLoadLocalDataSimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class UpLoadLocalDataSimpleView : System.Windows.Window
    {
        public UpLoadLocalDataSimpleView()
        {
            InitializeComponent();
        }

        private void tb_Loaded(object sender, RoutedEventArgs e)
        {
            var htmlTextBlock = sender as HtmlTextBlock;
            // Length * 5 / 3 is integer division before the square root: 30 characters give 150 /
            // 3 = 50, whose root is about 7.07, so the width is about 99.
            htmlTextBlock.Width = 14 * Math.Sqrt(htmlTextBlock.HtmlText.Length * 5 / 3);
            SizeToContent = SizeToContent.WidthAndHeight;
        }
    }
}
