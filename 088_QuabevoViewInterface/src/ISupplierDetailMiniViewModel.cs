namespace Quabevo.View.Interface
{
    /// <summary>
    /// Adds a popup flag to the supplier detail contract; everything else is inherited.
    /// </summary>
    public interface ISupplierDetailMiniViewModel : ISupplierDetailViewModel
    {
        bool IsPopupView { get; set; }
    }


}
