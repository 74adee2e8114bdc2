namespace Quabevo.Shell.Views.GenericViews
{
    /// <summary>
    /// 关闭确认窗口（CloseCheckWinView）中用户选择的退出方式
    /// </summary>
    public enum CloseType
    {
        /// <summary>直接退出</summary>
        ContinueQuite,

        /// <summary>提交反馈后退出</summary>
        SubmitMsg,

        /// <summary>去导入物品</summary>
        ImportProduct,

        /// <summary>去导入供应商</summary>
        ImportSupplier
    }
}
