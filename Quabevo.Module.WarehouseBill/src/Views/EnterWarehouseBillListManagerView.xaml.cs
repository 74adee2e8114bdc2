/*
 * WPF user control whose constructor only loads the layout declared in its paired XAML.
 */
using System.Windows.Controls;
using System.Security.Permissions;
using System.Windows;
using Microsoft.Windows.Controls;


namespace Quabevo.Module.WarehouseBill.Views
{
    public partial class EnterWarehouseBillListManagerView : UserControl
    {
        public EnterWarehouseBillListManagerView()
        {
            // Without this call the control shows nothing, and its named elements stay null.
            this.InitializeComponent();
        }
    }
}
