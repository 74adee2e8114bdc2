/*
 * Backs a dialog that confirms the supplier email address and buyer company name for
 * send-to-supplier info. ShowWindow takes that info from AnotherInfo as CurrentInfo. It then
 * requests the print templates for purchase-order bills and, when the bill has a supplier number,
 * the supplier's contact email, and shows the dialog. Save copies Email, BuyerComName and the
 * template picked by SelectionTemplate back into CurrentInfo, fills blank contact names with
 * localized defaults, marks success and closes. The send button depends on Email and BuyerComName,
 * so both setters also raise change notification for IsbtnSendEnabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.PurchaseOrderBill;

namespace Quabevo.View.PurchaseOrder.ViewModels.ControlViews
{
    public class ConfirmEmailViewModel : DetailViewModel<Quabevo.Data.Entity.QuabevoInfo.QuabevoSendToSupplierInfo>, IConfirmEmailViewModel
    {
        private string _email;
        private string _buyerComName;
        private IList<PrintTemplateInfo> _printTemplates;
        /// <summary>
        /// Holds a template display name, not a template; Save maps it back to a PrintTemplateInfo
        /// by name.
        /// </summary>
        private string _selectionTemplate = "";

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                NotifyOfPropertyChange(() => Email);
                NotifyOfPropertyChange(() => IsbtnSendEnabled);
            }
        }

        public string BuyerComName
        {
            get { return _buyerComName; }
            set
            {
                _buyerComName = value;
                NotifyOfPropertyChange(() => BuyerComName);
                NotifyOfPropertyChange(() => IsbtnSendEnabled);
            }
        }

        public IList<PrintTemplateInfo> PrintTemplates
        {
            get { return _printTemplates; }
            set
            {
                _printTemplates = value;
                NotifyOfPropertyChange(() => PrintTemplates);
            }
        }

        public string SelectionTemplate
        {
            get { return _selectionTemplate; }
            set
            {
                _selectionTemplate = value;
                NotifyOfPropertyChange(() => SelectionTemplate);
            }
        }

        /// <summary>
        /// True only when both Email and BuyerComName pass IsNotNullOrEmpty. Because this has no
        /// setter, the setters of those two properties raise its change notification.
        /// </summary>
        public Boolean IsbtnSendEnabled
        {
            get
            { return Email.IsNotNullOrEmpty() && BuyerComName.IsNotNullOrEmpty();  }
        }

        /// <summary>
        /// The title always comes from the localized "EmailAddressConfirm" value; assignments to
        /// DisplayName are ignored.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GetLanguageValue("EmailAddressConfirm");
            }
            set
            {
            }
        }

        public void ShowWindow(object obj)
        {
            // If AnotherInfo is not send-to-supplier info, the method returns without sending
            // requests or showing the dialog.
            if (AnotherInfo is Data.Entity.QuabevoInfo.QuabevoSendToSupplierInfo)
            {
                CurrentInfo = AnotherInfo as Data.Entity.QuabevoInfo.QuabevoSendToSupplierInfo;
            }
            else
            {
                return;
            }
            // CurrentInfo has already been replaced at this point, even if the method returns here
            // because obj is not a purchase order bill.
            var purchaseorderBill = obj as PurchaseOrderBillInfo;
            if (purchaseorderBill == null)
            {
                return;
            }

            // The response handler stores the template list and preselects the first template's
            // display name. An empty or null list leaves SelectionTemplate unchanged.
            this.QuabevoRequest(() => Data.Entity.QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.GetList(ModuleType.PurchaseOrderBill), art =>
                  art.SaftyInvoke<QuabevoCustomPrintListResponse>(quabevoResponse =>
                  {
                    PrintTemplates = quabevoResponse.Infos;
                    if (PrintTemplates!=null)
                    {
                        var tempInfo = PrintTemplates.FirstOrDefault();
                        if (tempInfo != null)
                        {
                            SelectionTemplate = tempInfo.DispalyTemplateName;
                        }
                    }


                // The supplier lookup is issued from inside the template response handler, so it
                // happens only when that handler runs and the bill's supplier number is non-empty.
                if (((BillInfo)purchaseorderBill).FK_SUPPLIER_NO.IsNotNullOrEmpty())
                {
                    this.QuabevoRequest(() => Data.Entity.QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetDetail(((BillInfo)purchaseorderBill).FK_SUPPLIER_NO),
                        arSupplier =>
                            arSupplier.SaftyInvoke<QuabevoSupplierDetailResponse>(quabevoResponseSupplier =>
                                {
                                    // Email is overwritten only when the supplier detail response
                                    // carries an Info object.
                                    if (quabevoResponseSupplier.Info != null)
                                    {
                                        Email = quabevoResponseSupplier.Info.ContacterEmail;
                                    }
                                }));
                }
            }));
            // BuyerComName is set from CurrentInfo after both requests are issued, and before the
            // dialog is shown.
            BuyerComName = CurrentInfo.BuyerComName;
            ViewManager.ShowDialog(this);
        }

        public override void Save()
        {
            // With validation errors the dialog stays open and CurrentInfo is not touched.
            if (HasError)
            {
                return;
            }
            // If CurrentInfo is null, nothing is copied, but the save is still marked successful
            // and the dialog closes.
            if (CurrentInfo != null)
            {
                CurrentInfo.SupplierEmail = Email;
                CurrentInfo.BuyerComName = BuyerComName;
                // The template is matched by display name. If no name matches, or the list was
                // never loaded, Template is null.
                CurrentInfo.Template = PrintTemplates == null ? null :
                    PrintTemplates.FirstOrDefault(tr => tr.DispalyTemplateName == SelectionTemplate);
                // Blank or whitespace contact names are replaced with localized role names, so
                // both names are filled after a save.
                if (string.IsNullOrWhiteSpace(CurrentInfo.BuyerContactName))
                {
                    CurrentInfo.BuyerContactName = GetLanguageValue("PurchaseBusinesser");
                }
                if (string.IsNullOrWhiteSpace(CurrentInfo.SupplierContactName))
                {
                    CurrentInfo.SupplierContactName = GetLanguageValue("SupplyBusinesser"); ;
                }
            }
            _savedSuccess = true;
            TryClose();
        }
    }
}
