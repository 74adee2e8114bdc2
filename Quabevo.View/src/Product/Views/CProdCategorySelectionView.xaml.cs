/*
 * Code-behind whose constructor loads this view's XAML layout and which holds a handler for the
 * start of touch inertia on a StackPanel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Autofac;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using System.Windows.Controls.Primitives;
using Quabevo.Special.Theme;
using Quabevo.Module.Bill.Base;

namespace Quabevo.View.Product.Views
{
    public partial class CProdCategorySelectionView
    {
        public CProdCategorySelectionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Leaves the event args unchanged, so WPF's default inertia settings apply.
        /// </summary>
        private void StackPanel_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {

        }
    }
}
