using System.Collections.Generic;
using System.Windows;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Paymentrecord
{
    /// <summary>
    /// 付款记录ListManager接口
    /// </summary>
    public interface IPaymentrecordListManagerViewModel : IListManagerViewModel, IListManagerItemChange
    {
        /// <summary>
        /// 批量修改付款记录详情
        /// </summary>
        /// <param name="paymentrecordInfos">付款记录集合</param>
        void ModifyInfos(IList<PaymentrecordInfo> paymentrecordInfos);

        /// <summary>
        /// 付款记录详情
        /// </summary>
        int InfosCount { get; set; }
    }
}
