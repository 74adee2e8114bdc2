/*
 * Carries loading state for a window: a busy flag and message, plus network-error and no-dialog
 * flags.
 */
namespace Quabevo.Core.ViewModelComponent.ViewModels
{
    public interface ILoadingV2
    {
        System.Windows.Window SelfView { get; }
        bool IsLoading { get; set; }
        string LoadingMsg { get; set; }
        bool IsNetError { get; set; }
        bool IsNoShowDialog { get; set; }
    }
}
