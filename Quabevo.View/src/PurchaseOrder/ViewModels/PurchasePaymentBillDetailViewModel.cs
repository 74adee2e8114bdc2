/*
 * Edit form for one purchase payment inside the purchase order container. OnSave picks a new or
 * edit request from DetailViewModelMode, keyed by the payment's FK_BILL_NO. When the request
 * completes, it shows a message. If the container is inactive, it then closes; otherwise it passes
 * the info to the close callback and closes the container's selection panel.
 */
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.PurchaseOrderBill;
using Caliburn.Micro;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
	public class PurchasePaymentBillDetailViewModel : DetailViewModel<PurchasePaymentBillInfo>, IPurchasePaymentBillDetailViewModel
	{
		public override IContainerManagerViewModel ContainerViewModel
		{
			get
			{
				return ClassFactory.GetInstance<IContainerPurchaseOrderBillManagerViewModel>();
			}
		}
		protected override void OnInitialize()
		{
			DisplayName = GetLanguageValue("Payment");
			base.OnInitialize();
		}
		public override void LoadNewInfo()
		{
			// In New mode the info comes from AnotherInfo; the cast yields null if AnotherInfo is
			// not a PurchasePaymentBillInfo.
			CurrentInfo = AnotherInfo as PurchasePaymentBillInfo;
			AddSubscribeNotify();
			base.LoadNewInfo();
		}
		public override void LoadModifyInfo()
		{
			base.LoadModifyInfo();
			AddSubscribeNotify();
		}
		protected override void OnSave()
		{
			this.QuabevoRequest(() =>
			{
				if (DetailViewModelMode == DetailViewModelMode.New)
				{
					return QuabevoPurchasePaymentRequestInfo.SaveNew(CurrentInfo.FK_BILL_NO, CurrentInfo);
				}
				if (DetailViewModelMode == DetailViewModelMode.Modify)
				{
					return QuabevoPurchasePaymentRequestInfo.SaveEdit(CurrentInfo.FK_BILL_NO, CurrentInfo);
				}
				// In any mode other than New or Modify, the request function returns null.
				return null;
			}, x =>
			{

				_savedSuccess = true;

				var msg = LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully");
				ContainerViewModel.MessagePopUpPanel.Show(msg);

				if (!ContainerViewModel.IsActive)
				{
					this.TryClose();
				}
				else
				{
					if (ActionWhenTryClose != null)
						ActionWhenTryClose(this._savedSuccess ? CurrentInfo : null);

					// The callback is cleared so that it cannot be invoked again through this view
					// model.
					ActionWhenTryClose = null;


					this.TryDeactivate(true);
					ContainerViewModel.CloseSelectionContentControl();
				}
			});
		}
		public override void Cancel()
		{
			if (ContainerViewModel != null)
			{
				// Only when a container exists can CanLeave veto the close; otherwise the view
				// closes directly.
				if (!CanLeave())
				{
					return;
				}
			}
			this.TryClose();
		}
		public void KeyDown(KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Return:
					{
						// Enter is marked handled so that its routed handling stops here; all
						// other keys pass through untouched.
						e.Handled = true;
						break;
					}
			}
		}
	}
}
