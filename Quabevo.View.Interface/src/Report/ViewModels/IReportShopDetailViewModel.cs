/*
 * Declares a detail view model contract with one parameterless notification method.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Report.ViewModels
{
    public interface IReportShopDetailViewModel : IDetailViewModel
    {
        void NotifyCanMove();
    }
}
