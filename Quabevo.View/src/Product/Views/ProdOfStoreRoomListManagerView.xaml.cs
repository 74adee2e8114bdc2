namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// 商品倉庫管理
    /// </summary>
    public partial class ProdOfStoreRoomListManagerView
    {
        /// <summary>
        /// 商品倉庫管理
        /// </summary>
        public ProdOfStoreRoomListManagerView()
        {
            // Builds the XAML tree first, so any later code in this view can reach its elements.
            InitializeComponent();
        }
    }
}
