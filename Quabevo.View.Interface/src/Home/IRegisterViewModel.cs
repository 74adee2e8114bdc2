/*
 * Declares a screen view model contract that exposes a settable RegisterInfo as its current data.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Home
{
    public interface IRegisterViewModel : IScreenViewModel
    {
        RegisterInfo CurrentInfo { get; set; }
    }
}
