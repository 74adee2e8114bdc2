namespace Quabevo.View.Report.Specific
{
    /// <summary>
    /// Outcome of loading a report, one value per failure cause.
    /// </summary>
    public enum LoadReportReturnType
    {
        Success,    //加载成功
        FileNotExists, //文件不存在
        DbNotExists,  //系统数据库不存在
        ObjectCreated,  //该类不支持加载
        Others   //其它
    }
}
