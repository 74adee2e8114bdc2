/*
 * Code-behind for the compare-quotation user control; its constructor only loads the XAML layout
 * through InitializeComponent.
 */
using Quabevo.Module.InquireBill.ViewModels;
using System.Windows.Controls;

namespace Quabevo.Module.InquireBill.Views
{
    /// <summary>
    /// [比价View]
    /// </summary>
    public partial class CompareQuotaionView : UserControl
    {
        public CompareQuotaionView()
        {
            InitializeComponent();
        }
    }
}
