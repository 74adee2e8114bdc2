/*
 * Maps the three bill-identifying fields of LightBillInfo for DapperExtensions.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 单据简单信息
    /// </summary>
    public class CustomLightBillInfoMapper : ClassMapper<LightBillInfo>
    {
        /// <summary>
        /// No Table call and no key are set, so the library's default table naming applies.
        /// </summary>
        public CustomLightBillInfoMapper()
        {
            Map(f => f.BillType).Column("BillType");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.BillNoCustomPart).Column("BillNoCustomPart");
        }
    }
}
