/*
 * Approval states: waiting, approved, rejected, or still being checked.
 */
namespace Quabevo.Data.Entity
{
    public enum ApproveStatus
    {
        Waiting,
        Approved,
        Rejected,
        Checking
    }
}
