/*
 * Code-behind whose constructor only loads this view's XAML layout.
 */
using System.Windows;
using Quabevo.Core.Common;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;

namespace Quabevo.View.Product.Views
{
    public partial class ProdCategoryOrderView
    {
        public ProdCategoryOrderView()
        {
            InitializeComponent();
        }
    }
}
