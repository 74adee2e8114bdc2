using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using Microsoft.Win32;
using Quabevo.Core.CommonMethod;
using Quabevo.Core.Exceptions;
using Quabevo.Core.InformationExchange.ControlInformationExchange;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Modlues.ListView;
using Quabevo.Module.Bill.Base.Enum;
using Quabevo.Module.InquiryAndQuotation.Enums;
using Quabevo.Module.InquiryAndQuotation.Interface.ViewModel;
using Quabevo.View.Interface.Interfaces.InquiryAndQuotation;
using Autofac;
using Quabevo.Core.View.ViewAssemble;
using Quabevo.Core.CSLGExcel;
using Caliburn.Micro;
using Quabevo.Core.MsgPopups;

namespace Quabevo.View.InquiryAndQuotation.Views
{
    /// <summary>
    /// InquiryListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class InquiryListManagerView : UserControl
    {
        /// <summary>
        /// Builds the inquiry list and import screen. Listing and import behaviour is not in this
        /// class and should stay out of it.
        /// </summary>
        public InquiryListManagerView()
            : base()
        {
            // Named elements exist only after this call loads the XAML.
            InitializeComponent();
        }
    }
}
