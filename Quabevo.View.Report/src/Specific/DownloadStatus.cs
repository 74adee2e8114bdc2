namespace Quabevo.View.Report.Specific
{
    /// <summary>
    /// State of a report download: downloading, installing (unzip and CRC check), installed,
    /// failed, or cancelled by the user.
    /// </summary>
    public enum DownloadStatus
    {
        下载中,
        安装中,
        已下载,
        下载失败,
        用户取消
    }
}
