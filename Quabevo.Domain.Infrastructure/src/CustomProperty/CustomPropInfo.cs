/*
 * Custom property entries for goods, suppliers and purchase orders, built on one abstract base.
 * Each subclass reports its module's number through ParamOrder by casting the CustomPropType
 * member of the same name. CustomInfoType falls back to the runtime class name when no value was
 * set.
 */
namespace Quabevo.Domain.Infrastructure.CustomProperty
{
    /// <summary>
    /// 自定义属性信息（INFRA_CUSTOM_PROP_INFO，Module 列区分物品、订购单、供应商）
    /// </summary>
    public abstract class CustomPropInfo : NotifyEntity
    {
        private string _customInfoType;
        /// <summary>
        /// 自定义属性模块：实体类名，由映射的区分列读出
        /// </summary>
        public virtual string CustomInfoType
        {
            // With no stored value, the class name is returned, e.g. "SupplierCustomPropInfo" for
            // a supplier entry. The protected setter raises no change notification, unlike
            // PropName.
            get { return _customInfoType ?? GetType().Name; }
            protected set { _customInfoType = value; }
        }

        private string _propName;
        /// <summary>
        /// 属性名
        /// </summary>
        public virtual string PropName
        {
            get { return _propName; }
            set { _propName = value; NotifyOfPropertyChange(() => PropName); }
        }

        /// <summary>
        /// Entries of one module share this value (the number of its CustomPropType).
        /// </summary>
        public abstract int ParamOrder { get; }
    }

    /// <summary>
    /// 物品自定义属性
    /// </summary>
    public class ProdCustomPropInfo : CustomPropInfo
    {
        public override int ParamOrder
        {
            // This reads the CustomPropType member named after this class.
            get { return (int)CustomPropType.ProdCustomPropInfo; }
        }
    }

    /// <summary>
    /// 供应商自定义属性
    /// </summary>
    public class SupplierCustomPropInfo : CustomPropInfo
    {
        public override int ParamOrder
        {
            get { return (int)CustomPropType.SupplierCustomPropInfo; }
        }
    }

    /// <summary>
    /// 订购单自定义属性
    /// </summary>
    public class OrderBillCustomPropInfo : CustomPropInfo
    {
        public override int ParamOrder
        {
            get { return (int)CustomPropType.OrderBillCustomPropInfo; }
        }

        /// <summary>
        /// A plain factory that sets no defaults, so PropName stays null until it is set.
        /// </summary>
        public static OrderBillCustomPropInfo New()
        {
            return new OrderBillCustomPropInfo();
        }
    }
}
