/*
 * Read-only list manager of QuoteBillInfo entries; declares no members of its own.
 */
using Quabevo.Data.Entity;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.QuoteBill
{
    public interface IQuoteBillSelectionListManagerViewModel : IReadOnlyListManagerViewModel<QuoteBillInfo>
    {
    }
}
