/*
 * Values are explicit and 2 is unused, so stored numbers stay valid if members are reordered.
 */
namespace Quabevo.Domain.Infrastructure.CustomProperty
{
    /// <summary>
    /// 自定义属性模块类型：名称即各自定义属性实体的类名（INFRA_CUSTOM_PROP_INFO.Module 的值）
    /// </summary>
    public enum CustomPropType
    {
        ProdCustomPropInfo = 0,
        SupplierCustomPropInfo = 1,
        OrderBillCustomPropInfo = 3,
    }
}
