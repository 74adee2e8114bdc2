using System.Windows.Controls;

namespace Quabevo.View.Base.ValidationRules
{
    /// <summary>
    /// 指定校验属性
    /// </summary>
    public enum BillProdValidationPropEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 名称
        /// </summary>
        Name,
        /// <summary>
        /// 单位
        /// </summary>
        Unit,
        /// <summary>
        /// 价格
        /// </summary>
        Price,
        /// <summary>
        /// 数量
        /// </summary>
        Quantity,
    }
}
