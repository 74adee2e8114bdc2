/*
 * Declares a screen contract for one sub-user's authority: callers set SubUserIdEnc and
 * SubUserName to choose the sub-user, and SavedBackAction to run after saving.
 */
using System;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Authority
{
    public interface IAuthorityDetailViewModel : IScreenViewModel
    {
        /// <summary>
        /// 自用户的账号Id串
        /// </summary>
        string SubUserIdEnc { get; set; }

        /// <summary>
        /// 自用户的账号
        /// </summary>
        string SubUserName { get; set; }

        /// <summary>
        /// 保存完毕后的动作
        /// </summary>
        Action SavedBackAction { get; set; }
       
    }
}
