/*
 * Code-behind for the inquiry bill list manager, a UserControl whose constructor only loads the
 * layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.InquireBill.ViewModels;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Autofac;
using Caliburn.Micro;
using Microsoft.Windows.Controls;

namespace Quabevo.Module.InquireBill.Views
{
    public partial class InquireBillListManagerView : UserControl
    {
        public InquireBillListManagerView()
        {
            // Builds and connects the elements declared in the XAML, so they exist before the
            // control is shown or used.
            InitializeComponent();
        }
    }
}
