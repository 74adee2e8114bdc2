/*
 * Window code-behind whose constructor only loads its XAML layout and named elements through
 * InitializeComponent.
 */
namespace Quabevo.Module.InquireBill.Views
{
    using System.Windows;

    /// <summary>
    /// InquireBillPublishQuabevoDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class InquireBillPublishQuabevoDetailView : Window
    {
        public InquireBillPublishQuabevoDetailView()
        {
            this.InitializeComponent();
        }
    }
}
