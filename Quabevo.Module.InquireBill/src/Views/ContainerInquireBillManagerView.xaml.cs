/*
 * Code-behind for the container-style inquiry bill manager view. Its constructor only builds the
 * content declared in XAML, and no other work is done in code.
 */
using System.Windows.Automation.Peers;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Module.InquireBill.ViewModels;
using Autofac;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.ViewModels;
using System.Windows;


namespace Quabevo.Module.InquireBill.Views
{
    /// <summary>
    /// 容器样式询价单管理视图
    /// </summary>
    public partial class ContainerInquireBillManagerView
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ContainerInquireBillManagerView()
        {
            // Creates the elements declared in this view's XAML; without this call the control
            // would stay empty.
            InitializeComponent();
        }
    }
}
