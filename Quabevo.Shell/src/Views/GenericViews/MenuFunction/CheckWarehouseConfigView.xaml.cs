namespace Quabevo.Shell.Views.GenericViews.MenuFunction
{
    /// <summary>
    /// The stock-taking rule (monthly or one-time); Save and Cancel bind by name to the view model.
    /// </summary>
    public partial class CheckWarehouseConfigView
    {
        public CheckWarehouseConfigView()
        {
            InitializeComponent();
        }
    }
}
