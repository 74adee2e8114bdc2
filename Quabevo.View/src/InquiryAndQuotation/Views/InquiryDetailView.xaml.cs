/*
 * Code-behind for a WPF user control whose content is declared in XAML; the class adds no members
 * of its own, so all layout and behavior sit in the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Microsoft.Windows.Controls;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using System.Windows.Controls.Primitives;

namespace Quabevo.View.InquiryAndQuotation.Views
{
    /// <summary>
    /// InquiryDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class InquiryDetailView : UserControl
    {
        #region 构造 ----------------------------
        public InquiryDetailView()
            : base()
        {
            // InitializeComponent is generated from the XAML and must run before any named element
            // of the view is touched; without it the control shows nothing.
            InitializeComponent();
        }
        #endregion
    }
}
