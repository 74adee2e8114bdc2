/*
 * Numbers the four detail modes from 1, so the default value 0 matches none of them.
 */
namespace Quabevo.Core.ViewModelComponent.ViewModels
{
    public enum DetailViewModelMode
    {
        New=1,
        Modify=2,
        ReadOnly=3,
        List=4
    }
}
