/*
 * Lists the invoices attached to one purchase order bill and runs their create, modify and delete
 * workflows. Init stores the order and loads the list; LoadData, New and Modify all read that
 * stored order, so Init must run first. New and Modify open an invoice detail view model in the
 * shared purchase order container and give it a callback. When that callback receives an invoice,
 * it reloads the list and tells the order list manager that the invoice list has changed. Delete
 * asks for confirmation, sends the request, then reloads and notifies in the same way.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.PurchaseOrderBill;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
	/// <summary>
	/// 发票管理
	/// </summary>
	public class PurchaseInvoiceBillListManagerViewModel : ListManagerViewModel<PurchaseInvoiceBillInfo>, IPurchaseInvoiceBillListManagerViewModel
	{
		public override string DisplayName { get { return ScreenViewModel.GetLanguageValue("DeliveredInvoice"); } set { base.DisplayName = value; } }

		public override IContainerManagerViewModel ContainerViewModel
		{
			get
			{
				return ClassFactory.GetInstance<IContainerPurchaseOrderBillManagerViewModel>();
			}
		}

		/// <summary>
		/// The order whose invoices are shown. It is set only by Init and stays null until then.
		/// </summary>
		private PurchaseOrderBillInfo _orderBillInfo;

		public void Init(PurchaseOrderBillInfo billInfo)
		{
			_orderBillInfo = billInfo;
			LoadData();
		}

		public void LoadData()
		{
			this.QuabevoRequest(() =>
			{
				// The list is fetched by the stored order's BillNo, so each reload shows only that
				// order's invoices.
				return QuabevoPurchaseInvoiceRequestInfo.GetList(_orderBillInfo.BillNo);
			}, x =>
			{
				x.SaftyInvoke<QuabevoPurchaseInvoiceListResponse>(quabevoResponse =>
				{
					// Each load wraps the response in a new collection and rebuilds the view,
					// replacing the previous rows rather than merging with them.
					var infos = new ObservableCollection<PurchaseInvoiceBillInfo>(quabevoResponse.Infos);
					InitInfoCollectionView(infos);
				});
			});
		}

		#region Data Operation
		[Authority(Module = ModuleAuthority.ManualIssueInvoiceNew)]
		public override void New()
		{
			var info = new PurchaseInvoiceBillInfo(_orderBillInfo);
			// 创建类型化实例
			var viewModel = ClassFactory.GetInstance<IPurchaseInvoiceBillDetailViewModel>();

			// 设置备用数据与保存回调
			viewModel.DetailViewModelMode = DetailViewModelMode.New;
			viewModel.Init(info, obj =>
			{
				// If the argument is null or is not an invoice, the callback returns early, so the
				// list is not reloaded and the order list is not notified.
				var newBillInfo = obj as PurchaseInvoiceBillInfo;
				if (newBillInfo == null)
					return;

				LoadData();
			// 更新订单单据的关联
			ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().NotifyInvoiceListChanged();
			});

			ContainerViewModel.ActivateItem2(viewModel);

			ContainerViewModel.OpenSelectionContentControl();
		}

		[Authority(Module = ModuleAuthority.ManualIssueInvoiceModify)]
		public override void Modify()
		{
			var info = GetCurrentInfo();
			if (info == null)
				return;

			// Invoices flagged as web data are not opened for editing; only a dialog is shown.
			if (info.IsWebData)
			{
				WebMessageDialogView.ShowDialogEx();
				return;
			}

			// 查询到最新的详细信息
			this.QuabevoRequest(() =>
			{
				// The latest detail is requested from the server, so the editor starts from the
				// server copy rather than the list row.
				return QuabevoPurchaseInvoiceRequestInfo.GetDetail(_orderBillInfo.BillNo, info.Id);
			}, x =>
			{
				x.SaftyInvoke<QuabevoPurchaseInvoiceDetailResponse>(quabevoResponse =>
				{
					// 创建类型化实例
					var viewModel = ClassFactory.GetInstance<IPurchaseInvoiceBillDetailViewModel>();

					// 设置备用数据与保存回调
					viewModel.DetailViewModelMode = DetailViewModelMode.Modify;
					viewModel.Init(quabevoResponse.Info, obj =>
					{
						var newBillInfo = obj as PurchaseInvoiceBillInfo;
						if (newBillInfo == null)
							return;

						LoadData();
					// 更新订单单据的关联
					ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().NotifyInvoiceListChanged();
					});

					ActivateItem(viewModel);
					ContainerViewModel.ActivateItem2(viewModel);

					ContainerViewModel.OpenSelectionContentControl();
				});
			});
		}

		[Authority(Module = ModuleAuthority.ManualIssueInvoiceDelete)]
		public override void Delete()
		{
			var info = GetCurrentInfo();
			if (info == null)
				return;

			if (info.IsWebData)
			{
				WebMessageDialogView.ShowDialogEx();
				return;
			}

			// 确认删除
			if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
				return;

			// 请求删除
			this.QuabevoRequest(() =>
			{
				// The request uses the invoice's own FK_BILL_NO, not the stored order's BillNo.
				return QuabevoPurchaseInvoiceRequestInfo.Delete(info.FK_BILL_NO, info.Id);
			}, x =>
			{
				ContainerViewModel.MessagePopUpPanel.Show("Message_DeleteSuccessfully");

				// After the success popup, the list is reloaded and the order list manager is
				// notified so that it refreshes its invoice link.
				LoadData();
			// 更新订单单据的关联
			ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().NotifyInvoiceListChanged();
			});
		}
		#endregion
	}
}
