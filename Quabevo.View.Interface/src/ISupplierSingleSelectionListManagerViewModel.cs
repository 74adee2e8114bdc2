using System;
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 供应商单选列表管理者
    /// </summary>
    public interface ISupplierSingleSelectionListManagerViewModel : ISupplierSelectionListManagerViewModel
    {
        /// <summary>
        /// 全选时触发的事件
        /// </summary>
        Action<IList<SupplierInfo>, Boolean> AllSelectedAction { get; set; }

       
    }
}
