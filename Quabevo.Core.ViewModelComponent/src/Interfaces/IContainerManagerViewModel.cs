/*
 * Declares the contract for a screen that hosts other screens. It exposes the active item, a list
 * manager, a count of infos and loading state with a message. Its members show and activate child
 * screens, open and close a selection area, and check whether the container may close.
 */
using Caliburn.Micro;
using Quabevo.Core.WPF.Infrastructure.Controls;
using System.Windows;

namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    public interface IContainerManagerViewModel
        : IAllActiveScreenViewModel
    {
        #region startloading

        object GetActiveItem();
        IListManagerViewModel ListManagerViewModel { get; }
        string SelectMarkName { get; set; }
        void ShowScreenInMe(IScreenViewModel screen);

        void ActivateItem(IScreenViewModel item);

        bool CanLeaveWithClose();

        long? InfosCount { get; set; }
        bool IsShowNewGuideKnown { get; set; }
        bool isNeededReturn { get; set; }

        /// <summary>
        /// SetPrevioseModel and GetPrevioseModel store and return another container of the same
        /// type, so containers can form a chain.
        /// </summary>
        void SetPrevioseModel(IContainerManagerViewModel iContainerManagerViewModel);
        IContainerManagerViewModel GetPrevioseModel();

        string LoadingMsg { get; set; }

        bool IsLoading { get; set; }
         void ClickCollapseButton();
         void OpenSelectionContentControl();
         void CloseSelectionContentControl();
         bool IsSelectChildViewModelOpened { get; set; }

        #endregion endloading
    }
}
