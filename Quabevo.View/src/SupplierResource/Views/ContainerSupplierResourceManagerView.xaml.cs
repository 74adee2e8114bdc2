/*
 * Hosts the supplier-resource tree and lets a tree item take a click only when the user is logged
 * in or logs in through the dialog that opens.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.View.Interface.Home;

namespace Quabevo.View.SupplierResource.Views
{
    /// <summary>
    /// ContainerSupplierResourceManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerSupplierResourceManagerView : UserControl
    {
        public ContainerSupplierResourceManagerView()
        {
            InitializeComponent();
        }

        private void TreeViewItemEx_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // In the preview (tunnelling) phase, marking the event handled stops the click from
            // reaching the tree item, so a failed or cancelled login leaves the selection as it
            // was.
            if(!this.PreHttpHandle())
            {
                e.Handled = true;
            }
        }
        

        private bool PreHttpHandle()
        {
            if (LoginStoring.IsLoginSuccess == true)
            {
                return true;
            }
            else
            {
                // The login dialog's result goes through ToBool, so only a true result lets the
                // click continue.
                bool isLoginSucc = ViewManager.ShowDialog<ILoginViewModel>().ToBool();
                return  isLoginSucc;
            }
        }
    }
}
