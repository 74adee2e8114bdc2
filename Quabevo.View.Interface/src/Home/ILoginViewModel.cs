using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Home
{
	/// <summary>
	/// Login screen; ExitAppWhenClose tells whether closing it should exit the application, as it
	/// does for the login shown at program start.
	/// </summary>
	public interface ILoginViewModel : IScreenViewModel
    {
        /// <summary>
        /// 设置登录状态
        /// </summary>
        /// <param name="status">状态</param>
        void SetLoginStatus(string status);

        /// <summary>
        /// 是否打开程序时候的登录
        /// </summary>
        bool ExitAppWhenClose { get; set; }

        /// <summary>
        /// 尝试关闭
        /// </summary>
        /// <param name="dialogResult"></param>
        void TryClose(bool? dialogResult);

        /// <summary>
        /// Logs the current user out.
        /// </summary>
        void Logout();  
    }
}
