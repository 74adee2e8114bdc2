/*
 * Declares a Filter predicate over single objects and a parameterless FilterInfo step.
 */
namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    public interface IListManagerSearchable
    {
        bool Filter(object obj);

        void FilterInfo();
    }
}
