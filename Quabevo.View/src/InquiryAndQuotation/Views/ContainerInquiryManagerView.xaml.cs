/*
 * Code-behind for a WPF user control defined in its XAML file; its constructor only loads that
 * markup and holds no fields or logic of its own.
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
    /// ContainerInquiryManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerInquiryManagerView : UserControl
    {
        public ContainerInquiryManagerView()
            : base()
        {
            // Without this call the control would stay empty, since its content comes from the
            // XAML.
            InitializeComponent();
        }
    }
}
