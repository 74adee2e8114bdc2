namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 状态
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// 已回收
        /// </summary>
        Recycle = -2,

        /// <summary>
        /// 普通(默认)
        /// </summary>
        Normal = -1,

        /// <summary>
        /// 未设置
        /// </summary>
        None = 0
    }
}
