/*
 * Code-behind whose constructor only loads the XAML content declared for SendSupplierRecordView.
 */
using System.Windows.Controls;

namespace Quabevo.Module.InquireBill.Views
{
    /// <summary>
    /// SendSupplierRecordView.xaml 的交互逻辑
    /// </summary>
    public partial class SendSupplierRecordView
    {
        public SendSupplierRecordView()
        {
            InitializeComponent();
        }
    }
}
