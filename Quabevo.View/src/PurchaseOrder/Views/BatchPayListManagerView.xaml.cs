/*
 * Code-behind for the batch payment list view; its constructor only loads the layout declared in
 * XAML via InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.View.PurchaseOrder.ViewModels;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// BatchPayListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchPayListManagerView : UserControl
    {
        public BatchPayListManagerView()
        {
            InitializeComponent();
        }
    }
}
