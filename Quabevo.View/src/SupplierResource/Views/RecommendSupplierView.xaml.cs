/*
 * Code-behind for the recommended-supplier user control; the only thing it does is build the
 * layout declared in its XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.View.SupplierResource.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Container;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Core.Common;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Supplier;

namespace Quabevo.View.SupplierResource.Views
{
    /// <summary>
    /// RecommendSupplierView.xaml 的交互逻辑
    /// </summary>
    public partial class RecommendSupplierView : UserControl
    {
        public RecommendSupplierView()
        {
            InitializeComponent();
        }
    }
}
