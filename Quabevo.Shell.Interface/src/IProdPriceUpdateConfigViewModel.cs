using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Shell.Interface.ViewModels
{
    /// <summary>
    /// 商品价格更新规则设置
    /// </summary>
    public interface IProdPriceUpdateConfigViewModel : IScreenViewModel
    {
    }
}
