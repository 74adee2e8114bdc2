/*
 * Extends the list manager contract with New, which creates an entry, and RunInActive, a callback
 * for after the view closes.
 */
using System;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Authority
{
    public interface IChildAccountListManagerViewModel : IListManagerViewModel
    {

        /// <summary>
        /// 新建
        /// </summary>
        void New();

        /// <summary>
        /// 视图被关闭后动作（因为模式框会调用两次closd ，最后一次在非激活状态，而前一次还是在激活状态，特留此方法加强区分）
        /// </summary>
        Action RunInActive { get; set; }
    }
}
