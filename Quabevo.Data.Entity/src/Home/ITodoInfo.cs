/*
 * Contract for to-do items that name a bill's type and key.
 */
namespace Quabevo.Data.Entity.Home
{
    public interface ITodoInfo
    {
        #region 属性

        string BillType { get; set; }

        string BillKey { get; set; }

        #endregion
    }
}
