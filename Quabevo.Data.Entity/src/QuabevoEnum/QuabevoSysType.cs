namespace Quabevo.Data.Entity.QuabevoEnum
{
    /// <summary>
    /// Side of an account binding checked by QuabevoLoginRequestInfo.CheckQuabevoAccount, which
    /// sends "bindCustomer" for 0 and "bindSupplier" for any other value.
    /// </summary>
    public enum QuabevoSysType
    {
        /// <summary>
        /// 发送方（绑定客户）
        /// </summary>
        SendSide = 0
    }
}
