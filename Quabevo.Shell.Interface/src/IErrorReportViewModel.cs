using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Shell.Interface.ViewModels
{
    /// <summary>
    /// 错误报告窗口（程序出错后以对话框打开）
    /// </summary>
    public interface IErrorReportViewModel : IScreenViewModel
    {
    }
}
