using System.Windows;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Receiver
{
    /// <summary>
    /// 救急接收ListManager接口
    /// </summary>
    public interface IContainerReceiverBillManagerViewModel : IContainerManagerViewModel
    {
        /// <summary>
        /// 新建退料清单（异常结案）
        /// </summary>
        void CreateReturnedBill(Window owner, object obj = null);

        /// <summary>
        /// 创建收货清单（门户）
        /// </summary>
        void CreateReceiverBill(Window owner, object obj = null);

        /// <summary>
        /// 已提醒-退料合并提示用户知道
        /// </summary>
        void NotifyReturnedMergedGuideKnown();
    }
}
