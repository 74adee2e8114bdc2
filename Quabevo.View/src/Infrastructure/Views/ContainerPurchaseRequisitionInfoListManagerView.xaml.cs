/*
 * Window code-behind that only builds its XAML-defined content in the constructor via
 * InitializeComponent.
 */
namespace Quabevo.View.Infrastructure.Views
{
    using System.Windows;

    public partial class ContainerPurchaseRequisitionInfoListManagerView : Window
    {
        public ContainerPurchaseRequisitionInfoListManagerView()
        {
            InitializeComponent();
        }
    }
}
