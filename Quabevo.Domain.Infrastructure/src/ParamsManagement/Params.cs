namespace Quabevo.Domain.Infrastructure.ParamsManagement
{
    /// <summary>
    /// 计量单位实体
    /// </summary>
    public class UnitParam : CommonParam
    {
        /// <summary>
        /// Fixed order 0 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 0; }
            set { }
        }

        public static UnitParam New()
        {
            return new UnitParam();
        }
    }

    /// <summary>
    /// 付款方式实体
    /// </summary>
    public class PaymentModeParam : CommonParam
    {
        /// <summary>
        /// Fixed order 1 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 1; }
            set { }
        }

        public static PaymentModeParam New()
        {
            return new PaymentModeParam();
        }
    }

    /// <summary>
    /// 交货方式实体
    /// </summary>
    public class DeliveryModeParam : CommonParam
    {
        /// <summary>
        /// Fixed order 2 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 2; }
            set { }
        }

        public static DeliveryModeParam New()
        {
            return new DeliveryModeParam();
        }
    }

    /// <summary>
    /// 付款约定实体
    /// </summary>
    public class PaymentConventionParam : CommonParam
    {
        /// <summary>
        /// Fixed order 3 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 3; }
            set { }
        }

        public static PaymentConventionParam New()
        {
            return new PaymentConventionParam();
        }
    }

    /// <summary>
    /// 发票类型实体
    /// </summary>
    public class InvoiceTypeParam : CommonParam
    {
        /// <summary>
        /// Fixed order 4 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 4; }
            set { }
        }

        public static InvoiceTypeParam New()
        {
            return new InvoiceTypeParam();
        }
    }

    /// <summary>
    /// 退货原因实体
    /// </summary>
    public class ReturnedReasonParam : CommonParam
    {
        /// <summary>
        /// Fixed order 5 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 5; }
            set { }
        }

        public static ReturnedReasonParam New()
        {
            return new ReturnedReasonParam();
        }
    }

    /// <summary>
    /// 退货方式实体
    /// </summary>
    public class ReturnedModeParam : CommonParam
    {
        /// <summary>
        /// Fixed order 6 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 6; }
            set { }
        }

        public static ReturnedModeParam New()
        {
            return new ReturnedModeParam();
        }
    }

    /// <summary>
    /// 部门实体
    /// </summary>
    public class DempartmentParam : CommonParam
    {
        /// <summary>
        /// Fixed order 7 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 7; }
            set { }
        }

        public static DempartmentParam New()
        {
            return new DempartmentParam();
        }
    }

    /// <summary>
    /// 出库原因实体
    /// </summary>
    public class OutReasonParam : CommonParam
    {
        /// <summary>
        /// Fixed order 8 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 8; }
            set { }
        }

        public static OutReasonParam New()
        {
            return new OutReasonParam();
        }
    }

    /// <summary>
    /// 付款类型实体
    /// </summary>
    public class PaymentTypeParam : CommonParam
    {
        /// <summary>
        /// Fixed order 9 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 9; }
            set { }
        }

        public static PaymentTypeParam New()
        {
            return new PaymentTypeParam();
        }
    }

    /// <summary>
    /// 项目实体
    /// </summary>
    public class ProjectParam : CommonParam
    {
        /// <summary>
        /// Fixed order 10 of this parameter kind; assignments are ignored.
        /// </summary>
        public override int ParamOrder
        {
            get { return 10; }
            set { }
        }

        public static ProjectParam New()
        {
            return new ProjectParam();
        }
    }
}
