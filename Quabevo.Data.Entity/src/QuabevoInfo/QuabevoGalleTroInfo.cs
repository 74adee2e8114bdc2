namespace Quabevo.Data.Entity.QuabevoInfo
{
    #region QuabevoGalleTroMemberLevel

    /// <summary>
    /// Member level. 0 means no level.
    /// </summary>
    public enum QuabevoGalleTroMemberLevel
    {
        None = 0,

        Basic = 1,

        Senior = 2
    }
    #endregion
    #region QuabevoGalleTroCertType

    /// <summary>
    /// Certificate type. 0 means none.
    /// </summary>
    public enum QuabevoGalleTroCertType
    {
        None = 0,

        Addr = 1,

        Ccic = 2,

        Id = 3
    }
    #endregion
    #region ComStatus

    /// <summary>
    /// 公司状态
    /// </summary>
    public enum ComStatus
    {
        /// <summary>
        /// Explicit status codes. The Revised variants are distinct from the plain Approved and
        /// Rejected states.
        /// </summary>
        New = 0,

        Approved_Revised = 1,

        Rejected = 2,

        Approved = 3,

        UserdDeleted = 4,

        Deleted = 5,

        Frozen = 6,

        Rejected_Revised = 7,

        InfoIncomplete = 8,

        // Names the view part (045) uses: Suspend is the frozen state, Closed a new state.
        Suspend = Frozen,

        Closed = 9,
    }
    #endregion
}
