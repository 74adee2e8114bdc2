using System.Windows;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;

namespace Quabevo.View.Infrastructure.Views
{
    public partial class CustomProdNoConfigView : Window
    {
        /// <summary>
        /// Only builds the XAML; the named controls are left for whatever binds to them by name.
        /// </summary>
        public CustomProdNoConfigView()
        {
            this.InitializeComponent();
        }
    }
}
