/*
 * To-do item kinds with explicit numbers from 1; no member has 0, the enum's default value.
 */
namespace Quabevo.Data.Entity
{
    public enum TodoBillType
    {
        OldDeliveryDeadline = 1,
        HasDeliveryDeadline = 2,
        MinusQuantity = 3,
        SysMessage = 4,
 
        WillDeliveryDeadline = 6,
        UnderLowerQuantity = 7,
        OverUpperQuantity = 8,

        CheckWarehouse=9
    }
}
