/*
 * Declares a screen view model contract that receives an integer progress value and a display
 * name.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Infrastructure.SpecFunc
{
    public interface IDownLoadingProgressViewModel : IScreenViewModel
    {
        void ValueChanged(int vlaue);

        void DisplayNameSetter(string name);
    }
}
