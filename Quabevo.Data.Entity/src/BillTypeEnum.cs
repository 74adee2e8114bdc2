/*
 * Bill type codes; only the outbound sale bill code is defined.
 */
namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 单据类型代码，与LightBillInfo.BillType的取值相同（9为出库单）
    /// </summary>
    public enum BillTypeEnum
    {
        SaleOutwarehouse = 9,
    }
}
