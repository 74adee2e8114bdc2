using System;
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 客户单选列表管理者
    /// </summary>
    public interface ICustomerSingleSelectionListManagerViewModel : ICustomerSelectionListManagerViewModel
    {
        /// <summary>
        /// 全选时触发的事件
        /// </summary>
        Action<IList<CustomerInfo>, Boolean> AllSelectedAction { get; set; }

       
    }
}
