/*
 * Combines IViewModel with Caliburn.Micro's IScreen and adds two read-permission flags, message
 * and error pop-up panels, and a GuideKnown call taking a guide type.
 */
using Caliburn.Micro;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    public interface IScreenViewModel : IViewModel, IScreen
    {
        bool IsAllowReadPurchaseOrder { get; set; }
        bool IsAllowReadSaleOrder { get; set; }
        PopUpPanelControl MessagePopUpPanel { get; }

        PopUpPanelControl ErrorPopUpPanel { get; }

        void GuideKnown(string guideType);
    }
}
