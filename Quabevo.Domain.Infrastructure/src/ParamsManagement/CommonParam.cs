/*
 * Base of the parameter entities kept in one table: each kind shares ParamName and OrderNo and is
 * told apart by ParamType.
 */
namespace Quabevo.Domain.Infrastructure.ParamsManagement
{
    /// <summary>
    /// 一般参数（INFRA_COMMON_PARAM，PARAM_TYPE 区分各参数实体）
    /// </summary>
    public class CommonParam : NotifyEntity
    {
        private string _paramType;
        /// <summary>
        /// 参数类型：实体类名，由映射的区分列读出
        /// </summary>
        public virtual string ParamType
        {
            // When nothing was stored, the runtime class name is returned, so a fresh UnitParam
            // reports "UnitParam".
            get { return _paramType ?? GetType().Name; }
            protected set { _paramType = value; NotifyOfPropertyChange(() => ParamType); }
        }

        /// <summary>
        /// 参数排序（各参数类各有固定值）
        /// </summary>
        public virtual int ParamOrder { get; set; }

        private string _paramName;
        /// <summary>
        /// 参数名
        /// </summary>
        public virtual string ParamName
        {
            get { return _paramName; }
            set { _paramName = value; NotifyOfPropertyChange(() => ParamName); }
        }

        /// <summary>
        /// Nullable OrderNo is separate from ParamOrder, which each derived kind fixes to a
        /// constant.
        /// </summary>
        private int? _orderNo;
        /// <summary>
        /// 排序
        /// </summary>
        public virtual int? OrderNo
        {
            get { return _orderNo; }
            set { _orderNo = value; NotifyOfPropertyChange(() => OrderNo); }
        }
    }
}
