/*
 * Multi-select child-account list contract: Init takes the kind of object the accounts are
 * assigned to, the related NotifyEntity, and a callback that receives the selection and a marker
 * string.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using System;


namespace Quabevo.View.Interface.Authority
{
    /// <summary>
    ///     子账户多选管理者
    /// </summary>
    public interface IChildAccountMultiSelectionListManagerViewModel : IChildAccountListManagerViewModel
    {
        /// <summary>
        /// 初始化当前视图
        /// </summary>
        /// <param name="type"></param>
        /// <param name="action">动作参数：1、NotifyEntity当选中供应商相关对象，2、选中后相关的标示</param>
        /// <param name="info"></param>
        void Init(AssignChildAccountType type, NotifyEntity info, Action<object, String> action);
    }

    /// <summary>
    /// 指派类型
    /// </summary>
    public enum AssignChildAccountType
    {
        /// <summary>
        /// Explicit values keep each type's number fixed whatever order the members are in.
        /// </summary>
        Supplier = 0,
        Customer = 1,
        StoreRoom = 2,
        VipPrintTemplate = 3,
    }
}
