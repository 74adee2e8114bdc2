using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Core.CommonMethod;
using Quabevo.Core.Exceptions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Modlues.ListView;
using Quabevo.View.Interface.Interfaces.InquiryAndQuotation;
using Autofac;
using Quabevo.Module.InquiryAndQuotation.Interface.ViewModel;
using Quabevo.Module.BattchMemo.Interface.ViewModel;
using Caliburn.Micro;

namespace Quabevo.View.InquiryAndQuotation.Views
{
    /// <summary>
    /// ContainerInquiryDetailManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerInquiryDetailManagerView : UserControl
    {
        /// <summary>
        /// Builds the container inquiry detail screen. All layout and bindings come from the XAML,
        /// so this class must stay free of logic; behaviour belongs to the view model.
        /// </summary>
        public ContainerInquiryDetailManagerView()
            : base()
        {
            // InitializeComponent must run before anything touches named elements, because those
            // fields stay null until the XAML has been loaded.
            InitializeComponent();
        }
    }
}
