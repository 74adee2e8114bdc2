/*
 * Code-behind whose constructor only loads the view's XAML-defined content through
 * InitializeComponent.
 */
namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// 我的公司信息
    /// </summary>
    public partial class OurInfoDetailView
    {
        public OurInfoDetailView()
        {
            InitializeComponent();
        }
    }
}
