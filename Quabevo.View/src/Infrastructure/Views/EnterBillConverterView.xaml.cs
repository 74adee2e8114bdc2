/*
 * User-control code-behind with no logic; the constructor only loads the XAML markup via
 * InitializeComponent.
 */
namespace Quabevo.View.Infrastructure.Views
{
    using Caliburn.Micro;
    using System.Windows;
    using System.Windows.Controls;

    public partial class EnterBillConverterView : UserControl
    {
        public EnterBillConverterView()
        {
            InitializeComponent();
        }
    }
}
