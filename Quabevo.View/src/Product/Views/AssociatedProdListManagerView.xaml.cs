namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// 套餐商品管理
    /// </summary>
    public partial class AssociatedProdListManagerView
    {
        /// <summary>
        /// 套餐商品管理
        /// </summary>
        public AssociatedProdListManagerView()
        {
            // Loads the XAML layout; named elements are null before this call.
            InitializeComponent();
        }
    }
}
