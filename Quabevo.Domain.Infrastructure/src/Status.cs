namespace Quabevo.Domain.Infrastructure
{
    /// <summary>
    /// 状态；与 Quabevo.Data.Entity.Status 同值（同一 Status 列）
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// 已删除（回收站）
        /// </summary>
        Deleted = -2,

        /// <summary>
        /// 普通(默认)
        /// </summary>
        Normal = -1,

        已删除 = Deleted,
        Removed = Deleted,
        启用 = Normal,
        Saved = Normal
    }
}
