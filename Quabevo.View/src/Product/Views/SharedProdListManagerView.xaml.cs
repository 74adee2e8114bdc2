namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// 共用商品管理
    /// </summary>
    public partial class SharedProdListManagerView
    {
        /// <summary>
        /// 共用商品管理
        /// </summary>
        public SharedProdListManagerView()
        {
            // Loads the XAML layout; bindings and named elements do not exist until this returns.
            InitializeComponent();
        }
    }
}
