/*
 * Code-behind whose constructor only loads this view's XAML layout.
 */
namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// 新增/編輯基本自分類的子分類
    /// </summary>
    public partial class ActiveItemProdCategoryDetailView
    {
        /// <summary>
        /// 新增/編輯基本自分類
        /// </summary>
        public ActiveItemProdCategoryDetailView()
        {
            // Must run first, so the elements named in the XAML exist before they are used.
            InitializeComponent();
        }
    }
}
