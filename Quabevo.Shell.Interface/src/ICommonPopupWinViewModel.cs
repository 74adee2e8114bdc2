using Quabevo.Core.ViewModelComponent.Interfaces;
using Caliburn.Micro;

namespace Quabevo.Shell.Interface.ViewModels
{
    /// <summary>
    /// 公共的弹出窗体ViewModel接口
    /// </summary>
    public interface ICommonPopupWinViewModel : IViewModel, IViewAware
    {
        /// <summary>
        /// 标题
        /// </summary>
        string DisplayName { get; set; }
    }
}
