/*
 * Contract for bill objects that carry a to-do item record.
 */
namespace Quabevo.Data.Entity.Home
{
    public interface ITodoBillInfo
    {
        #region 属性

        /// <summary>
        /// 待办事项信息
        /// </summary>
        TodoInfo TodoInfo { get; set; }

        #endregion
    }
}
