/*
 * Code-behind whose constructor does nothing beyond loading the component defined in its XAML
 * markup.
 */
namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// OutOfVisitingFrequencyView.xaml 的交互逻辑
    /// </summary>
    public partial class OutOfVisitingFrequencyView
    {
        public OutOfVisitingFrequencyView()
        {
            InitializeComponent();
        }
    }
}
