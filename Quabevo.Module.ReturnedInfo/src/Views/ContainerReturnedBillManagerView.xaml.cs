/*
 * Code-behind for a user control with no logic of its own; it only builds the elements declared in
 * its paired XAML.
 */
using Quabevo.Core.Infrastructure.Context;
using Quabevo.Core.NHibernate.QueryParser.Ast;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Module.Interface.Controls;
using Quabevo.Module.Interface.ReturnedInfo;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Module.ReturnedInfo.Views
{
    /// <summary>
    /// ContainerReturnedBillManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ContainerReturnedBillManagerView : UserControl
    {
        public ContainerReturnedBillManagerView()
        {
            // This builds the XAML-declared content and must run before any named element is used.
            InitializeComponent();
        }
    }
}
