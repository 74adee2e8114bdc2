/*
 * Code-behind for a WPF user control whose only work is loading its XAML-defined content when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;

namespace Quabevo.View.InquiryAndQuotation.Views
{
    /// <summary>
    /// QuotationDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class QuotationDetailView : UserControl
    {
        #region 构造 ----------------------------
        public QuotationDetailView()
            : base()
        {
            // Builds the visual tree from the paired XAML.
            InitializeComponent();
        }
        #endregion
    }

}
