/*
 * Code-behind for a WPF user control; construction loads its XAML markup, and the class holds no
 * fields or logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.InquiryAndQuotation.Views
{
    /// <summary>
    /// QuotationListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class QuotationListManagerView : UserControl
    {

        public QuotationListManagerView()
            : base()
        {
            // Generated from the XAML; creates the control's content.
            InitializeComponent();
        }

    }
}
