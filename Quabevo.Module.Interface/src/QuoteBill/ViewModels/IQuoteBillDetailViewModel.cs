using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.QuoteBill.ViewModels
{
    /// <summary>
    /// 报价单编辑。
    /// </summary>
    public interface IQuoteBillDetailViewModel : IDetailViewModel
    {
    }
}
