/*
 * Declares a container manager contract, also implementing ILoading, with a settable collection
 * mark name string.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Report.ViewModels
{
    public interface IContainerReportShopManagerViewModel : IContainerManagerViewModel, ILoading
    {
        string SelectCollectionMarkName { get; set; }
    }
}
