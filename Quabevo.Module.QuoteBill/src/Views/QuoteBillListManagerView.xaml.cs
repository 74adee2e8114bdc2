/*
 * Code-behind for a user control whose constructor only loads the layout defined in its XAML, with
 * no further logic here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Quabevo.Domain.Modules;
using Caliburn.Micro;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Module.QuoteBill.Views
{
    /// <summary>
    /// QuoteBillListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class QuoteBillListManagerView : UserControl
    {
        public QuoteBillListManagerView()
        {
            // Builds the element tree from the XAML markup, so named elements are usable only
            // after this call returns.
            this.InitializeComponent();
            
        }
    }
}
