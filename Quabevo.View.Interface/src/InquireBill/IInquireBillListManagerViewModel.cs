using System.Windows;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.InquireBill
{
    /// <summary>
    /// 询价ListManager接口
    /// </summary>
    public interface IInquireBillListManagerViewModel : IListManagerViewModel, IListManagerItemChange
    {
        /// <summary>
        /// 未询价数量
        /// </summary>
        long NoQuotationInquireCount { get; }
    }
}
