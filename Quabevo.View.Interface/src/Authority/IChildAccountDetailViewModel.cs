using System;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Authority
{
    /// <summary>
    /// 子账号详情视图模型接口
    /// </summary>
    public interface IChildAccountDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// 新建用户
        /// </summary>
        /// <param name="actionWhenTryClose">新建子账号成功后回调动作参数</param>
        void LoadNew(Action<object> actionWhenTryClose);
    }
}
