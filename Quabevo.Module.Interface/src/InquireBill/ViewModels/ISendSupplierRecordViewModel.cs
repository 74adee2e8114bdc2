using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.InquireBill.ViewModels
{
    /// <summary>
    /// 询价发送记录。
    /// </summary>
    public interface ISendSupplierRecordViewModel : IDetailViewModel
    {
    }
}
