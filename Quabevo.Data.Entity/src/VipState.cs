namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Membership states, with implicit values starting at 0.
    /// </summary>
    public enum VipState
    {
        TRY,
        NOT_OPEN,
        OPENED,
        EXPIRED,
        Expiring,
        // 已失效: a new state the view part (045) checks
        Invalid = 5,
    }
}
