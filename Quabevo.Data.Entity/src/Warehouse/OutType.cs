using System.ComponentModel;

namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    /// 出库方式
    /// </summary>
    public enum OutType
    {
        /// <summary>
        /// Values are explicit and may be stored or serialized as integers, so renumbering or
        /// reordering members would misread existing records.
        /// </summary>
        [Description("内部领用")]
        InternalUsing = 0,
        /// <summary>
        /// Description attributes supply the Chinese labels shown on screens and reports.
        /// </summary>
        [Description("盘点出库")]
        CheckOut = 1,
        [Description("销售出库")]
        SellingOut = 2,
        [Description("采购退货")]
        ReturnedOut = 3,
        [Description("其他出库")]
        OtherOut = 4,
        [Description("调拨出库")]
        AllocateOut = 5,
        [Description("委外领料")]
        OutSourceOut = 6,
        [Description("生产领料")]
        ProductionPickingOut = 7,

        // Names the view part (045) uses: a synonym shares the value of the member it stands for,
        // a new meaning gets a new value after the existing ones.
        Allocate = AllocateOut,
        Sale = SellingOut,
        ReturnPurchase = ReturnedOut,
        Produce = ProductionPickingOut,
        ProcessOut = ProductionPickingOut,
        [Description("退料")]
        EndMaterialReturn = 8,
        [Description("供应商")]
        Supplier = 9,
        [Description("仓库")]
        Warehouse = 10,
        [Description("备料")]
        OutWarehouse = 11
    }
}
