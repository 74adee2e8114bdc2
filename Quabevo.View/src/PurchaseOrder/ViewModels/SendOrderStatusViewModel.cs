/*
 * Edits the send-status flags of the purchase order bill held in _anotherInfo. On initialize in
 * Modify mode, LoadModifyInfo binds the object returned by the service's GetMirror as CurrentInfo.
 * Save writes IsSendEmail, IsSendFax, IsSendPost and OtherSend from it back onto that bill and
 * closes. Numbering, product, copy, total and common-parameter members throw
 * NotSupportedException.
 */
using System;

using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.PurchaseOrderBill;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
	internal class SendOrderStatusViewModel : BillDetailViewModel<PurchaseOrderBillInfo>, ISendOrderStatusViewModel
	{
		public SendOrderStatusViewModel()
		{
			_newDiaplayName = "修改订单发送状态";
			_modifyDiaplayName = "修改订单发送状态";
		}

		public override void Save()
		{
			// If _anotherInfo is null or not a PurchaseOrderBillInfo, info is null and the next
			// assignment throws.
			PurchaseOrderBillInfo info = _anotherInfo as PurchaseOrderBillInfo;
			info.IsSendEmail = CurrentInfo.IsSendEmail;
			info.IsSendFax = CurrentInfo.IsSendFax;
			info.IsSendPost = CurrentInfo.IsSendPost;
			info.OtherSend = CurrentInfo.OtherSend;
			TryClose();
		}

		protected override void OnInitialize()
		{
			// In any other mode CurrentInfo is left unloaded.
			if (DetailViewModelMode != DetailViewModelMode.Modify)
			{
				return;
			}
			LoadModifyInfo();
		}

		public override void LoadModifyInfo()
		{
			if (_anotherInfo != null)
			{
				PurchaseOrderBillInfo info = _anotherInfo as PurchaseOrderBillInfo;
				IPurchaseOrderService service = ClassFactory.GetInstance<IPurchaseOrderService>();
				CurrentInfo = service.GetMirror(info, true);
			}
		}

		public override string InfoNo
		{
			get { throw new NotSupportedException(); }
		}

		protected override ProdInfoOfBill NewProdInfo
		{
			get { throw new NotSupportedException(); }
		}

		public override void CopyFromSuperiorBill()
		{
			throw new NotSupportedException();
		}

		protected override void SumAggregateAmount()
		{
			throw new NotSupportedException();
		}

		protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
		{
			throw new NotSupportedException();
		}
	}
}
