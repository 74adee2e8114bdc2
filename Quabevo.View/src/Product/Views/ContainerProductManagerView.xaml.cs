/*
 * Code-behind for a WPF user control that MEF exports as IContainerProductManagerView, with a new
 * instance for every import; its constructor only loads the XAML layout.
 */
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity;
using Quabevo.View.Interface;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Quabevo.View.Product.Views
{
    [Export(typeof(IContainerProductManagerView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ContainerProductManagerView : UserControl
    {
        public ContainerProductManagerView()
        {
            InitializeComponent();
        }
    }
}
