using System;
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 客户多选列表管理者
    /// </summary>
    public interface ICustomerMultiSelectionListManagerViewModel : ICustomerSelectionListManagerViewModel
    {
        /// <summary>
        /// 全选时触发的事件
        /// </summary>
        Action<IList<CustomerInfo>, Boolean> AllSelectedAction { get; set; }

       
    }
}
