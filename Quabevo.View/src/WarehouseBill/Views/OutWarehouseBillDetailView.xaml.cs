/*
 * Code-behind for the outbound warehouse bill detail view. Its only member is the constructor,
 * which calls InitializeComponent to build the controls declared in the matching XAML, so all
 * layout and bindings come from that markup.
 */
using Caliburn.Micro;
using Quabevo.Core.Common;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Common;
using Quabevo.Data.Repository;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Quabevo.Data.Entity;
using System.Windows.Threading;
using Quabevo.Core.Infrastructure;
using Quabevo.View.WarehouseBill.Views;

namespace Quabevo.View.WarehouseBill.Views
{
    /// <summary>
    /// OutWarehouseBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class OutWarehouseBillDetailView
    {
        public OutWarehouseBillDetailView()
        {
            InitializeComponent();
        }
    }
}
