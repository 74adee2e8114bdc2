/*
 * Code-behind that only loads the feedback detail view's XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Home.Views
{
    public partial class FeedbackDetailView
    {
        public FeedbackDetailView()
        {
            InitializeComponent();
        }
    }
}
