namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// How often quotes are fetched; Save and Apply bind by name to the view model (Apply enabled by CanApply).
    /// </summary>
    public partial class RequestQuoteIntervalSettingView
    {
        public RequestQuoteIntervalSettingView()
        {
            InitializeComponent();
        }
    }
}
