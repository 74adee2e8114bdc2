/*
 * Code-behind for a WPF user control; the constructor loads the paired XAML, and the class keeps
 * no state or event handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using Microsoft.Win32;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Autofac;
using Caliburn.Micro;

namespace Quabevo.View.InquiryAndQuotation.Views
{
    /// <summary>
    /// InquiryListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class InquiryListManagerView : UserControl
    {
        public InquiryListManagerView()
            : base()
        {
            // Loads and connects the elements declared in the XAML.
            InitializeComponent();
        }
    }
}
