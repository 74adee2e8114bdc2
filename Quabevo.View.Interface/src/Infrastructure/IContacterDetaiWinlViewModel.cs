using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Infrastructure
{
    /// <summary>
    /// 联系人详情窗口
    /// </summary>
    public interface IContacterDetaiWinlViewModel : IDetailViewModel
    {
    }
}
