/*
 * Lets a user pick one of three preset SMS reminders (shipment, invoice, payment) for a sale
 * order, preview its text, see earlier messages for the order and send the chosen one. Init takes
 * the order from AnotherInfo, builds the template dictionary, selects its first key so
 * MessageContent is filled, then requests the history. OnSave warns when the chosen reminder
 * contradicts the order's status, sends the request and, on success, closes either the view itself
 * or the container's selection pane.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.SaleOrderBill;
using Caliburn.Micro;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    public class SaleSendMessageViewModel : DetailViewModel<OrderSendMessageInfo>
                                            , ISaleSendMessageViewModel
    {
        private const string MsgTypeOfShipment = "销售已发货提醒";
        private const string MsgTypeOfInvoice = "销售已开票提醒";
        private const string MsgTypeOfPayment = "销售收款提醒";

        private const string ModuleName = "sale";

        /// <summary>
        /// Maps each reminder-type label to its full message text; the keys are the values
        /// SelectedMessage is expected to hold.
        /// </summary>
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

        private SaleOrderBillInfo _saleOrderBillInfo;

        private string _selectedMessage;

        public string SelectedMessage
        {
            get { return _selectedMessage; }
            set
            {
                _selectedMessage = value;
                NotifyOfPropertyChange(() => SelectedMessage);

                // ContainsKey throws on null, so SelectedMessage must not be set to null and
                // DicSelectedMessage must already be assigned; an unknown key leaves
                // MessageContent unchanged.
                if (DicSelectedMessage.ContainsKey(_selectedMessage))
                {
                    MessageContent = DicSelectedMessage[_selectedMessage];
                    NotifyOfPropertyChange(() => MessageContent);
                }
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification of its own; the SelectedMessage setter
        /// raises it instead.
        /// </summary>
        public string MessageContent { get; set; }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerSaleOrderBillManagerViewModel>(); }
        }

        protected override void OnInitialize()
        {
            this.DisplayName = "短信提醒客户";
            base.OnInitialize();
        }

        public override void Init(object obj, System.Action<object> actionWhenTryClose)
        {
            base.Init(obj, actionWhenTryClose);

            // CurrentInfo must be assigned before OrderBillInfo is read; the as-cast yields null
            // when the order bill is not a SaleOrderBillInfo.
            CurrentInfo = AnotherInfo as OrderSendMessageInfo;
            _saleOrderBillInfo = CurrentInfo.OrderBillInfo as SaleOrderBillInfo;

            // Each template puts the company name in {0} and the order date in month-day form (the
            // culture-dependent "m" pattern) in {1}; with no date, null is formatted as an empty
            // string.
            DicSelectedMessage = new Dictionary<string, string>()
            {
                { MsgTypeOfShipment,string.Format("您与{0}在{1}签约订单已完成发货，请及时查收哦。",LoginStoring.ComName,
                    _saleOrderBillInfo.SaleOrderDate.HasValue
                    ? _saleOrderBillInfo.SaleOrderDate.Value.ToString("m")
                    : null) },

                { MsgTypeOfInvoice,string.Format("您与{0}在{1}签约订单已完成开票，请及时查收哦。",LoginStoring.ComName,
                    _saleOrderBillInfo.SaleOrderDate.HasValue
                    ? _saleOrderBillInfo.SaleOrderDate.Value.ToString("m")
                    : null) },

                { MsgTypeOfPayment,string.Format("您与{0}在{1}签约订单未完成付款，请及时安排哦。",LoginStoring.ComName,
                    _saleOrderBillInfo.SaleOrderDate.HasValue
                    ? _saleOrderBillInfo.SaleOrderDate.Value.ToString("m")
                    : null) }
            };

            // Going through the setter with the first key fills MessageContent before the view
            // shows it.
            SelectedMessage = DicSelectedMessage.FirstOrDefault().Key;

            LoadMessageHistory();
        }

        public string MsgHistoryText { get; set; }

        /// <summary>
        /// Each history entry's Message is appended to MsgHistoryText followed by CRLF, so a second
        /// call adds to the existing text rather than replacing it.
        /// </summary>
        public void LoadMessageHistory()
        {
            this.QuabevoRequest(()=>
                QuabevoSendMessageRequestInfo.GetHistory(ModuleName, CurrentInfo.OrderBillNo),
                (x) =>
                {
                    x.SaftyInvoke<QuabevoSMSListResponse>(response =>
                    response.Infos.Foreach(s => 
                    {
                        MsgHistoryText += s.Message + "\r\n";
                    }));
                    // Notification is raised once after all entries are appended, not per entry.
                    NotifyOfPropertyChange(()=>MsgHistoryText);
                });
        }

        protected override void OnSave()
        {
            var str = string.Empty;
            // A warning is set only when the order's status contradicts the reminder: shipment
            // while goods are not completed, invoice while invoicing is not completed, payment
            // after payment is completed; any other combination sends without asking.
            switch(SelectedMessage)
            {
                case MsgTypeOfShipment: if (_saleOrderBillInfo.ProdStatus == GetLanguageValue("NoCompleted"))
                {
                    str = "该销售订单中的物品尚未完成发货，确定要发送销售已发货提醒吗？";
                }; break;
                case MsgTypeOfInvoice: if (_saleOrderBillInfo.InvoiceStatus == GetLanguageValue("NoCompletedMakeInvoice"))
                {
                    str = "该销售订单未完成开票，确定要发送销售已开票提醒吗？";
                }; break;
                case MsgTypeOfPayment: if (_saleOrderBillInfo.PayStatus == GetLanguageValue("CompletedPayment"))
                {
                    str = "该销售订单中已完成收款，确定要发送销售收款提醒吗？";
                }; break;
            }

            if(str.IsNotNullOrEmpty())
            {
                var result = MessageDialogView.ShowWarning(SelfView, str);
                // Cancel aborts the send; any other dialog result continues.
                if (result == MessageDialogResult.Cancel) return;
            }

            // TypeContent receives the reminder-type key, not the message text.
            CurrentInfo.TypeContent = SelectedMessage;

            this.QuabevoRequest(
                () =>
                {
                    return QuabevoSendMessageRequestInfo.Send(ModuleName, CurrentInfo);
                },
                x =>
                {
                    _savedSuccess = true;
                    // When the container is not active the view closes itself; otherwise the close
                    // callback gets the saved info, is cleared so it cannot fire twice, and the
                    // container's selection pane is closed.
                    if (!ContainerViewModel.IsActive)
                    {
                        this.TryClose();
                    }
                    else
                    {
                        // _savedSuccess was set just above, so the callback receives CurrentInfo
                        // here.
                        ActionWhenTryClose?.Invoke(_savedSuccess ? (object)CurrentInfo : null);
                        ActionWhenTryClose = null;
                        this.TryDeactivate(true);
                        ContainerViewModel.CloseSelectionContentControl();
                    }
                });
        }

        public override void Cancel()
        {
            // CanLeave is consulted only when a container exists; if it refuses, the view stays
            // open.
            if (ContainerViewModel != null && !this.CanLeave()) return;
            this.TryClose();
        }
    }
}
