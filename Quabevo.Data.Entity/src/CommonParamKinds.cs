/*
 * Concrete CommonParam kinds, each with a static New factory. Every kind except
 * CheckWarehouseParam overrides ParamOrder with a getter that returns its own constant and a
 * setter that discards the value. As a result, ParamOrder on these instances cannot be changed,
 * whether by code or by anything that populates properties. The constants in this file run from 1
 * to 10 and no two kinds share one; RankParam in Params.cs takes 11.
 */
namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 交货方式实体
    /// </summary>
    public class DeliveryModeParam : CommonParam
    {
        /// <summary>
        /// Always reads 2, regardless of any earlier assignment.
        /// </summary>
        public override int ParamOrder
        {
            get
            {
                return 2;
            }
            // Empty setter: an assigned value is dropped and the getter keeps returning the
            // constant, so setting ParamOrder is a no-op.
            set
            {
            }
        }
        /// <summary>
        /// New sets no fields and is equivalent to the parameterless constructor. The same holds
        /// for each New in this file.
        /// </summary>
        public static DeliveryModeParam New()
        {
            return new DeliveryModeParam();
        }
    }
    /// <summary>
    /// 部门实体
    /// </summary>
    public class DempartmentParam : CommonParam
    {
        /// <summary>
        /// Constant 7, with the same fixed-getter and ignored-setter pattern as the other kinds.
        /// </summary>
        public override int ParamOrder
        {
            get
            {
                return 7;
            }
            set
            {
            }
        }
        public static DempartmentParam New()
        {
            return new DempartmentParam();
        }
    }
    /// <summary>
    /// 发票类型实体
    /// </summary>
    public class InvoiceTypeParam : CommonParam
    {
        public override int ParamOrder
        {
            get
            {
                return 4;
            }
            set
            {
            }
        }
        public static InvoiceTypeParam New()
        {
            return new InvoiceTypeParam();
        }
    }
    /// <summary>
    /// 出库原因实体
    /// </summary>
    public class OutReasonParam : CommonParam
    {
        public override int ParamOrder
        {
            get
            {
                return 8;
            }
            set
            {
            }
        }
        public static OutReasonParam New()
        {
            return new OutReasonParam();
        }
    }
    /// <summary>
    /// 付款条件实体
    /// </summary>
    public class PaymentConventionParam : CommonParam
    {
        public override int ParamOrder
        {
            get
            {
                return 3;
            }
            set
            {
            }
        }
        public static PaymentConventionParam New()
        {
            return new PaymentConventionParam();
        }
    }

    /// <summary>
    /// 付款方式实体
    /// </summary>
    public class PaymentModeParam : CommonParam
    {
        /// <summary>
        /// PaymentModeParam holds the lowest constant in the sequence, 1.
        /// </summary>
        public override int ParamOrder
        {
            get
            {
                return 1;
            }
            set
            {
            }
        }
        public static PaymentModeParam New()
        {
            return new PaymentModeParam();
        }
    }
    
    /// <summary>
    /// 汇款类型实体
    /// </summary>
    public class PaymentTypeParam : CommonParam
    {
        public override int ParamOrder
        {
            get
            {
                return 9;
            }
            set
            {
            }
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
        /// ProjectParam holds 10, the highest constant in this file.
        /// </summary>
        public override int ParamOrder
        {
            get
            {
                return 10;
            }
            set
            {
            }
        }
        public static ProjectParam New()
        {
            return new ProjectParam();
        }
    }
    /// <summary>
    /// 退货方式实体
    /// </summary>
    public class ReturnedModeParam : CommonParam
    {
        public override int ParamOrder
        {
            get
            {
                return 6;
            }
            set
            {
            }
        }
        public static ReturnedModeParam New()
        {
            return new ReturnedModeParam();
        }
    }
    /// <summary>
    /// 退货原因实体
    /// </summary>
    public class ReturnedReasonParam : CommonParam
    {
        public override int ParamOrder
        {
            get
            {
                return 5;
            }
            set
            {
            }
        }
        public static ReturnedReasonParam New()
        {
            return new ReturnedReasonParam();
        }
    }

    /// <summary>
    /// 仓库实体
    /// </summary>
    public class CheckWarehouseParam : CommonParam
    {
        /// <summary>
        /// No ParamOrder override, so this kind keeps CommonParam's own ParamOrder getter and
        /// setter rather than a fixed constant.
        /// </summary>
        public static CheckWarehouseParam New()
        {
            return new CheckWarehouseParam();
        }
    }
}
