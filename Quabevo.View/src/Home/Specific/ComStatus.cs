/*
 * Status values whose implicit integers run in declared order, from 0 for New to 8 for
 * InfoIncomplete.
 */
namespace Quabevo.View.Home.Specific
{
    public enum ComStatus
    {
        New,
        Approved_Revised,
        Rejected,
        Approved,
        UserdDeleted,
        Deleted,
        Frozen,
        Rejected_Revised,
        InfoIncomplete
    }
}
