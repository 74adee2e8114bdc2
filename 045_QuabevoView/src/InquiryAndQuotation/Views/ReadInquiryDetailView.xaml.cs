using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.CommonMethod;
using Quabevo.Core.Exceptions;
using Quabevo.Core.WPF.Common.CommonMethod;
using Quabevo.Core.WPF.Common.Control;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Modlues.ListView;
using Quabevo.Module.Bill.Base.Enum;
using Quabevo.Module.InquiryAndQuotation.Interface.ViewModel;
using Quabevo.View.Interface.Interfaces.InquiryAndQuotation;
using Microsoft.Windows.Controls;
using Quabevo.Core.WPF.Common.Style;
using Quabevo.View.Interface.Interfaces.Bill;

namespace Quabevo.View.InquiryAndQuotation.Views
{
    /// <summary>
    /// ReadInquiryDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadInquiryDetailView : UserControl
    {
        /// <summary>
        /// Builds the read-only inquiry screen. Whatever keeps it read-only is not in this
        /// code-behind, which only loads the layout.
        /// </summary>
        public ReadInquiryDetailView()
            : base()
        {
            // Named XAML elements are assigned only once this call has run.
            InitializeComponent();
        }
    }
}
