/*
 * Lets the user pick one of three reminder texts for a purchase order, preview it, read earlier
 * messages and send it. Init must run first: it takes the OrderSendMessageInfo handed in as
 * AnotherInfo, reads its bill as a PurchaseOrderBillInfo, builds the three texts, selects the
 * first and loads the history. OnSave may ask for confirmation, depending on the order's status
 * and the chosen type, before sending. In the send callback it either closes the view directly or
 * hands CurrentInfo to the close callback and closes the container's selection content.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.PurchaseOrderBill;
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    public class PurchaseSendMessageViewModel : DetailViewModel<OrderSendMessageInfo>, IPurchaseSendMessageViewModel
    {

        /// <summary>
        /// These three constants are at once the dictionary keys, the values SelectedMessage takes,
        /// the switch labels in OnSave and the TypeContent sent, so every place depends on them
        /// staying identical.
        /// </summary>
        private const string MsgTypeOfShipment = "采购发货提醒";
        private const string MsgTypeOfInvoice = "采购开票提醒";
        private const string MsgTypeOfPayment = "采购已付款提醒";
        /// <summary>
        /// Module identifier given to both the history request and the send request.
        /// </summary>
        private const string ModuleName = "order";

        private Dictionary<string, string> _dicSelectedMessage;
        public Dictionary<string, string> DicSelectedMessage
        {
            get { return _dicSelectedMessage; }
            set
            {
                _dicSelectedMessage = value;
                NotifyOfPropertyChange(() => DicSelectedMessage);
            }
        }

        private PurchaseOrderBillInfo _purchaseOrderBillInfo;

        private string _selectedMessage;
        public string SelectedMessage
        {
            get { return _selectedMessage; }
            set
            {
                _selectedMessage = value;
                NotifyOfPropertyChange(() => SelectedMessage);
                // Choosing a type copies its text into MessageContent and raises the notice for it
                // by hand; a key not in the dictionary leaves MessageContent as it was.
                if (DicSelectedMessage.ContainsKey(_selectedMessage))
                {
                    MessageContent = DicSelectedMessage[_selectedMessage];
                    NotifyOfPropertyChange(() => MessageContent);
                }
            }
        }


        /// <summary>
        /// Auto-property with no notice of its own; its change notices come only from the
        /// SelectedMessage setter.
        /// </summary>
        public string MessageContent { get; set; }

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved through ClassFactory on every access; no instance is held in a field.
            get { return ClassFactory.GetInstance<IContainerPurchaseOrderBillManagerViewModel>(); }
        }

        protected override void OnInitialize()
        {
            base.DisplayName = "短信提醒供应商";
            base.OnInitialize();
        }

        public override void Init(object obj, Action<object> actionWhenTryClose)
        {
            base.Init(obj, actionWhenTryClose);
            // AnotherInfo is read only after base.Init, so this line has to come after that call.
            this.CurrentInfo = base.AnotherInfo as OrderSendMessageInfo;

            // Every text below and all of OnSave's status checks read this bill.
            _purchaseOrderBillInfo = this.CurrentInfo.OrderBillInfo as PurchaseOrderBillInfo;

            // Each text puts the logged-in company name into {0} and the order date into {1} in
            // the "m" month/day pattern; when there is no date, {1} is written as empty, since
            // string.Format prints null as nothing.
            this.DicSelectedMessage = new Dictionary<string, string>()
            {
                {MsgTypeOfShipment,string.Format("您与{0}在{1}签约订单已临近交货期，请及时安排哦。",LoginStoring.ComName,_purchaseOrderBillInfo.PurchaseOrderDate.HasValue?_purchaseOrderBillInfo.PurchaseOrderDate.Value.ToString("m"):null)},
                {MsgTypeOfInvoice,string.Format("您与{0}在{1}签约订单未完成开票，请及时安排哦。",LoginStoring.ComName,_purchaseOrderBillInfo.PurchaseOrderDate.HasValue?_purchaseOrderBillInfo.PurchaseOrderDate.Value.ToString("m"):null)},
                {MsgTypeOfPayment,string.Format("您与{0}在{1}签约订单已完成付款，请及时查收哦。",LoginStoring.ComName,_purchaseOrderBillInfo.PurchaseOrderDate.HasValue?_purchaseOrderBillInfo.PurchaseOrderDate.Value.ToString("m"):null)}
            };

            // Goes through the setter, so MessageContent is filled with the text of that key at
            // the same time.
            this.SelectedMessage = this.DicSelectedMessage.FirstOrDefault().Key;

            LoadMessageHistory();

        }

        /// <summary>
        /// 短信内容历史记录
        /// </summary>
        public string MsgHistoryText { get; set; }
        public void LoadMessageHistory()
        {
            this.QuabevoRequest(() =>
                   QuabevoSendMessageRequestInfo.GetHistory(ModuleName, this.CurrentInfo.OrderBillNo), x =>
                   {
                       x.SaftyInvoke<QuabevoSMSListResponse>(
                           response =>
                           {
                               response.Infos.Foreach(
                                   s =>
                                   {
                                       // Each stored message is appended with a CRLF line break,
                                       // and a single change notice follows the loop.
                                       MsgHistoryText = MsgHistoryText + s.Message + "\r\n";
                                   });
                               NotifyOfPropertyChange(() => MsgHistoryText);
                           });
                   });
        }


        protected override void OnSave()
        {
            var messageInfo = string.Empty;
            // A prompt is chosen only when the order's state argues against the reminder. Shipment
            // asks when the production status equals the localized "Completed", invoice when the
            // invoice status equals "CompletedMakeInvoice", and payment when the pay status equals
            // "NoCompletedPayment".
            switch (this.SelectedMessage)
            {
                case MsgTypeOfShipment:
                    if (this._purchaseOrderBillInfo.ProdStatus == GetLanguageValue("Completed"))
                    {
                        messageInfo = "该采购订单中的物品已全部入库，确定要发送采购发货提醒吗？";
                    }
                    break;
                case MsgTypeOfInvoice:
                    if (this._purchaseOrderBillInfo.InvoiceStatus == GetLanguageValue("CompletedMakeInvoice"))
                    {
                        messageInfo = "该采购订单已完成到票，确定要发送采购开票提醒吗？";
                    }
                    break;
                case MsgTypeOfPayment:
                    if (this._purchaseOrderBillInfo.PayStatus == GetLanguageValue("NoCompletedPayment"))
                    {
                        messageInfo = "该采购订单未完成付款，确定要发送采购已付款提醒吗？";
                    }
                    break;
            }
            // An empty prompt text sends without asking; Cancel in the warning returns before any
            // request is made.
            if (messageInfo.IsNotNullOrEmpty())
            {
                var result = MessageDialogView.ShowWarning(SelfView, messageInfo);
                if (result == MessageDialogResult.Cancel) return;
            }

            // The key of the chosen type, not the edited content, is stored as TypeContent for the
            // server.
            this.CurrentInfo.TypeContent = this.SelectedMessage;

            this.QuabevoRequest(() => QuabevoSendMessageRequestInfo.Send(ModuleName, this.CurrentInfo),
                             x =>
                             {
                                 _savedSuccess = true;
                                 // With an inactive container the view just closes. Otherwise the
                                 // callback gets CurrentInfo once and is then cleared so it cannot
                                 // fire again, and the view deactivates before the container's
                                 // selection content closes.
                                 if (!ContainerViewModel.IsActive)
                                 {
                                     this.TryClose();
                                 }
                                 else
                                 {
                                     if (ActionWhenTryClose != null)
                                     {
                                         ActionWhenTryClose(_savedSuccess ? CurrentInfo : null);
                                     }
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
                // CanLeave is only asked when a container exists; a false answer keeps the view
                // open.
                if (!CanLeave()) return;
            }
            this.TryClose();
        }

    }
}
