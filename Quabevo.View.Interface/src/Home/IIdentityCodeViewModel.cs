using System;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Home
{
    /// <summary>
    /// 身份Code登录后跳转窗口
    /// </summary>
    public interface IIdentityCodeViewModel : IScreenViewModel
    {
        /// <summary>
        /// 设置确认输入Code动作
        /// </summary>
        /// <param name="action"></param>
        void SetConfirmAction(Action<String> action);
    }
}
