using System.Windows;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.View.Interface.Invoice
{
	/// <summary>
	/// 开票ListManager接口
	/// </summary>
	public interface IInvoiceListManagerViewModel : IListManagerViewModel, IListManagerItemChange
	{
        /// <summary>
        /// 初始化筛选开票类型
        /// </summary>
        void InitInvoiceTypes();

        /// <summary>
        /// 发票详情数量
        /// </summary>
        int InfosCount { get; set; }
	}
}
