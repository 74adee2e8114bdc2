/*
 * Names each parameter kind. The aliases after the first fifteen members reuse those members'
 * values, so an alias and its target are the same value.
 */
namespace Quabevo.Domain.Infrastructure.ParamsManagement
{
    /// <summary>
    /// 一般参数类型（各参数实体的类名即存于 PARAM_TYPE 的值）
    /// </summary>
    public enum CommonParamType
    {
        /// <summary>
        /// Values count from 0 in this order, UnitParam 0 to ProjectParam 14, and differ from each
        /// class's ParamOrder: InvoiceTypeParam is 3 here but orders as 4.
        /// </summary>
        UnitParam,
        MoneyType,
        ImportCountry,
        InvoiceTypeParam,
        Tax,
        BreedingPlace,
        PaymentModeParam,
        DeliveryModeParam,
        PaymentConventionParam,
        ReturnedReasonParam,
        ReturnedModeParam,
        DempartmentParam,
        OutReasonParam,
        PaymentTypeParam,
        ProjectParam,
        // Other names the callers use for the same types.
        Unit = UnitParam,
        InvoiceType = InvoiceTypeParam,
        PaymentMode = PaymentModeParam,
        DeliveryMode = DeliveryModeParam,
        PaymentConvention = PaymentConventionParam,
        ReturnedReason = ReturnedReasonParam, ReceiveReason = ReturnedReasonParam,
        ReturnedMode = ReturnedModeParam, ReturnMode = ReturnedModeParam, HandlingMode = ReturnedModeParam,
        Department = DempartmentParam,
        OutReason = OutReasonParam,
        PaymentTyoe = PaymentTypeParam, IndentType = PaymentTypeParam,
        Project = ProjectParam, ProjectName = ProjectParam,
    }
}
