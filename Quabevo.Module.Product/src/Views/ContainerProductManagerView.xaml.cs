/*
 * Code-behind for a WPF user control whose constructor only loads the layout declared in its XAML.
 * No code here reacts to events, so the control's behavior comes from its markup and bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using ChildWindow = Quabevo.Core.WPF.Infrastructure.Controls.ChildWindow;
using Quabevo.Core.WPF.Common.MessageBoxEx;
using Quabevo.Domain.Infrastructure.Permissions;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Theme;
using Quabevo.Module.Repository.Interface.Product;
using Quabevo.Module.Interface.Product;
using Quabevo.Core.Common.Exception;
using Quabevo.Module.Interface.Contract;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Domain.Infrastructure.Converter;

namespace Quabevo.Module.Product.Views
{
    public partial class ContainerProductManagerView : UserControl
    {
        public ContainerProductManagerView()
        {
            // InitializeComponent is generated from the paired XAML and builds the element tree,
            // so the control shows nothing without it.
            InitializeComponent();
        }
    }
}
