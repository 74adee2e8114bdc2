namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// 單品管理
    /// </summary>
    public partial class AvailableProdListManagerView
    {
        /// <summary>
        /// 單品管理
        /// </summary>
        public AvailableProdListManagerView()
        {
            // Loads the XAML layout; named elements are null before this call.
            InitializeComponent();
        }
    } 

}
