/*
 * WPF user control code-behind whose constructor just loads the layout defined in its XAML markup.
 */
#region

using System.Windows.Controls;

#endregion

namespace Quabevo.View.Supplier.Views
{
    /// <summary>
    ///     Interaction logic for ReadSupplierDetailView.xaml
    /// </summary>
    public partial class ReadSupplierDetailView : UserControl
    {
        public ReadSupplierDetailView()
        {
            // Generated from the XAML; without this call the control shows no content.
            InitializeComponent();
        }
    }
}
