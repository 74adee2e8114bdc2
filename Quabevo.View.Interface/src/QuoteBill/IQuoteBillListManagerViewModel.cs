using System.Windows;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.QuoteBill
{
    /// <summary>
    /// 报价ListManager接口
    /// </summary>
    public interface IQuoteBillListManagerViewModel : IListManagerViewModel, IListManagerItemChange
    {
        /// <summary>
        /// 供应商下载线程间隔时间 
        /// </summary>
        /// <param name="m">m分钟</param>
        void ResetDownloadInterval(double m);

        /// <summary>
        /// 已报价的报价单数量
        /// </summary>
        long OrderedQuoteCount { get; }

        /// <summary>
        /// 报价详情数量
        /// </summary>
        int InfosCount { get; set; }

        /// <summary>
        /// 初始化列表数据
        /// </summary>
        void InitLoadData();
    }
}
