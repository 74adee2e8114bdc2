using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Authority
{
    /// <summary>
    /// 商品组合单选列表管理者
    /// </summary>
    public interface IProdCombinationInfoSingleSelectionListManagerViewModel : IListManagerViewModel
    {
        /// <summary>
        /// 选中时的操作
        /// </summary>
        Action<ProdCombinationInfo> SelectedAction { get; set; }
       
    }
}
