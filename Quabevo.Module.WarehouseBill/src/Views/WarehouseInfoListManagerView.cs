/*
 * Code-behind for a WPF user control; its only logic is building the control's visual tree from
 * the paired XAML markup when it is constructed.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure;
using System.Windows.Controls.Primitives;
using Quabevo.Core.WPF.Common;
using Quabevo.Module.Interface.WarehouseBill;
using Quabevo.Module.Interface.BaseBill;
using Quabevo.Module.Interface;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Microsoft.Windows.Controls;


namespace Quabevo.Module.WarehouseBill.Views
{
    /// <summary>
    /// WarehouseInfoListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class WarehouseInfoListManagerView : UserControl
    {
        public WarehouseInfoListManagerView()
        {
            // Loads the XAML-defined elements and assigns named fields, so any code touching child
            // controls must run after this call.
            InitializeComponent();
        }
    }
}
