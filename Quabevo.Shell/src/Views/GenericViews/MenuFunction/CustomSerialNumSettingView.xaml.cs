namespace Quabevo.Shell.Views.GenericViews.MenuFunction
{
    /// <summary>
    /// Prefix and date part of the custom bill numbers per bill type; Save and Cancel bind by name to the view model.
    /// </summary>
    public partial class CustomSerialNumSettingView
    {
        public CustomSerialNumSettingView()
        {
            InitializeComponent();
        }
    }
}
