/*
 * Code-behind for a WPF user control whose constructor only loads the content declared in its
 * paired XAML file.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Microsoft.Windows.Controls;

namespace Quabevo.View.InquiryAndQuotation.Views
{
    /// <summary>
    /// ReadInquiryDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadInquiryDetailView : UserControl
    {
        public ReadInquiryDetailView()
            : base()
        {
            // Until this runs, the control has no content from its XAML.
            InitializeComponent();
        }
    }
}
