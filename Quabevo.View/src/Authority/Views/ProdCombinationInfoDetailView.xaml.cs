/*
 * Code-behind for a XAML view; the constructor loads the markup and adds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Behaviors;

namespace Quabevo.View.Authority.Views
{
    /// <summary>
    /// ProdCombinationInfoDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ProdCombinationInfoDetailView
    {
        public ProdCombinationInfoDetailView()
        {
            InitializeComponent();
        }
    }
}
