using System.Windows;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;

namespace Quabevo.View.Infrastructure.Views
{
    public partial class CustomProdNoConfigView : Window
    {
        /// <summary>
        /// The rule's options bind to the view model's CurrentInfo; the buttons attach its Save and Cancel.
        /// </summary>
        public CustomProdNoConfigView()
        {
            this.InitializeComponent();
        }
    }
}
