/*
 * Code-behind that only loads the evaluation detail view's XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Home.Views
{
    public partial class EvaluationDetailView
    {
        public EvaluationDetailView()
        {
            InitializeComponent();
        }
    }
}
