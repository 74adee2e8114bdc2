/*
 * Code-behind for a WPF user control whose layout lives in the paired XAML; it keeps no state and
 * adds no behavior beyond loading that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Autofac;
using Caliburn.Micro;

namespace Quabevo.View.InquiryAndQuotation.Views
{
    /// <summary>
    /// ContainerInquiryDetailManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerInquiryDetailManagerView : UserControl
    {
        public ContainerInquiryDetailManagerView()
            : base()
        {
            // The generated InitializeComponent builds the control from its XAML, so named
            // elements exist only after this call returns.
            InitializeComponent();
        }
    }
}
