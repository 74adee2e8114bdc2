/*
 * Exposes the WPF SelectionMode a selection list uses, such as Single or Multiple.
 */
namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    using System.Windows.Controls;

    public interface ISelectListManagerViewModel
    {
        SelectionMode SelectMode { get; set; }
    }
}
