namespace Quabevo.Shell.Views.GenericViews.MenuFunction
{
    /// <summary>
    /// How product cost prices are updated (automatically or by hand); Save and Cancel bind by name to the view model.
    /// </summary>
    public partial class ProdPriceUpdateConfigView
    {
        public ProdPriceUpdateConfigView()
        {
            InitializeComponent();
        }
    }
}
