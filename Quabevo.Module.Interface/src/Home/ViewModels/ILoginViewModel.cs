using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Home.ViewModels
{
    /// <summary>
    /// 登录界面。
    /// </summary>
    public interface ILoginViewModel : IScreenViewModel
    {
        /// <summary>设置登录状态。</summary>
        void SetLoginStatus(string status);
    }
}
