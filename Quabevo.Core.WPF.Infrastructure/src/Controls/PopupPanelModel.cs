namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// Model argument of PopUpPanelControl.Show(PopupPanelModel, string); that overload reads
    /// nothing from it.
    /// </summary>
    public class PopupPanelModel
    {
    }
}
