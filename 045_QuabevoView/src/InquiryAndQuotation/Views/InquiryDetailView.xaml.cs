using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Core.CommonMethod;
using Quabevo.Core.Exceptions;
using Quabevo.Core.InformationExchange.ControlInformationExchange;
using Quabevo.Core.View.Conventions;
using Quabevo.Core.WPF.Common.CommonMethod;
using Quabevo.Core.WPF.Common.Control;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Modlues.ListView;
using Quabevo.Data.Entity.Enums;
using Quabevo.Module.Bill.Base.Enum;
using Quabevo.Module.InquiryAndQuotation.Enums;
using Quabevo.Module.InquiryAndQuotation.Interface.ViewModel;
using Quabevo.View.Interface.Interfaces.InquiryAndQuotation;
using Quabevo.View.Interface.Interfaces.Print;
using Microsoft.Windows.Controls;
using Quabevo.Core.Log;
using Quabevo.View.Bill;
using Quabevo.Module.BattchMemo.Interface.ViewModel;
using Quabevo.Core.WPF.Common.Style;
using Quabevo.Core.WPF.Common.ViewModel;
using Quabevo.Module.BattchMemo.Interface.DataEntity;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Core.WPF.Common.Resource;
using Quabevo.Core.WPF.Common.Helper;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.Core.InformationExchange.DataInformationExchange;
using System.Windows.Controls.Primitives;

namespace Quabevo.View.InquiryAndQuotation.Views
{
    /// <summary>
    /// InquiryDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class InquiryDetailView : UserControl
    {
        #region 构造 ----------------------------
        /// <summary>
        /// Builds the editable inquiry detail screen. Its code-behind holds no logic of its own, so
        /// behaviour for editing requests belongs in the bound view model.
        /// </summary>
        public InquiryDetailView()
            : base()
        {
            // This call loads the XAML layout and assigns the named element fields. Any code added
            // here must come after it, or those fields will still be null.
            InitializeComponent();
        }
        #endregion
    }
}
