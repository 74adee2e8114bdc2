using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.QuoteBill.ViewModels
{
    /// <summary>
    /// 报价单列表。
    /// </summary>
    public interface IQuoteBillListManagerViewModel : IListManagerViewModel
    {
        long? InfosCount { get; set; }

        /// <summary>重设下载报价的间隔（分钟）。</summary>
        void ResetDownloadInterval(double m);
    }
}
