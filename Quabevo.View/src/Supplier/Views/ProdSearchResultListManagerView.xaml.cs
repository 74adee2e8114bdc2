/*
 * Code-behind whose constructor only loads this view's XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Common;
using Quabevo.Data.Entity;
using Quabevo.Module.Bill.Base;
using Microsoft.Windows.Controls;


namespace Quabevo.View.Supplier.Views
{
    public partial class ProdSearchResultListManagerView
    {
        public ProdSearchResultListManagerView()
        {
            // Builds the element tree declared in the matching XAML file.
            InitializeComponent();
        }
    } 

}
