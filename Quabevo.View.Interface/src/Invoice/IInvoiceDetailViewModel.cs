using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Invoice
{
	/// <summary>
	/// 开票编辑接口
	/// </summary>
	public interface IInvoiceDetailViewModel : IDetailViewModel
	{
	    /// <summary>
	    /// 批量创建Invoice
	    /// </summary>
	    void BatchInvoiceFromPurchaseOrderBill();
	}
}
