/*
 * Declares the contract for a screen that handles one record: Init takes the record and a callback
 * taking an object, Save, Cancel and Modify act on it, and DetailViewModelMode picks the mode.
 */
using Caliburn.Micro;
using System;
namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    using Quabevo.Core.ViewModelComponent.ViewModels;

    public interface IDetailViewModel : IScreenViewModel
    {
        DetailViewModelMode DetailViewModelMode { get; set; }

        object GetCurrentInfo();

        void Init(object info, Action<Object> actionWhenTryClose);

        void Save();

        void Cancel();

        bool CanLeaveWithClose();

        bool CanLeave(bool isExit = false);

        void Modify();

        void ShowSuccess(string msg);

        bool IsNotBackPrev { get; set; }

        void RefreshPropInfos();
    }
}
