/*
 * Code-behind for a XAML detail view; everything it shows is declared in the markup, which the
 * constructor loads.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Behaviors;
using Microsoft.Windows.Controls;
using Quabevo.Core.WPF.Common;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// AuthorityDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class AuthorityDetailView
    {
        public AuthorityDetailView()
        {
            InitializeComponent();
        }
    }
}
