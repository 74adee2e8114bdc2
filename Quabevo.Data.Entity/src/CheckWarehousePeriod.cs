/*
 * Stock-check interval kinds: a single check or a monthly one.
 */
namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 盘点时间间隔类型
    /// </summary>
    public enum CheckWarehousePeriod
    {
        OneTime,
        Month
    }
}
