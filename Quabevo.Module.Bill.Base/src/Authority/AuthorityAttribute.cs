/*
 * Decides whether the logged-in user may perform an action, based on that user's per-module
 * permissions. An instance holds one ModuleAuthority value. Execute maps that value to a
 * permission record in LoginStoring.ModuleAuthorityInfos and to the right that record must grant:
 * add, delete, modify, read, or an exact Read authority flag. Each answer goes through
 * CheckAuthority, which shows a warning dialog on the main window for a denial unless IsNoMsg is
 * set. Module and IsNoMsg are the only instance state, so both must be set before Execute is
 * called. The shared permission list is read again on every call and never cached.
 */
using Caliburn.Micro;
using Quabevo.Data.Entity.Authority;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;
using System.Linq;
using System;
using System.Windows;

namespace Quabevo.Module.Bill.Base.Authority{
    /// <summary>
    /// Usable only on methods, and several instances may decorate one method, each checking its own
    /// Module value; Inherited=false keeps the attribute off overriding methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple=true, Inherited=false)]
    public class AuthorityAttribute: Attribute,IPreProcessor {

        /// <summary>
        /// Backing field for Module; Execute switches on this value to pick both the permission
        /// record and the right being tested.
        /// </summary>
        private ModuleAuthority module;

        /// <summary>
        /// Leaves Module at the enum's default value, which Execute then handles like any other
        /// value, so callers using this form normally set Module by name.
        /// </summary>
        public AuthorityAttribute() { }

        /// <summary>
        /// Sets the action to check positionally, e.g. [Authority(ModuleAuthority.ReadProduct)].
        /// </summary>
        public AuthorityAttribute(ModuleAuthority module) {
            this.module = module;
        }

        /// <summary>
        /// 权限控制
        /// </summary>
        public ModuleAuthority Module {
            get { return module; }
            set { module = value; }
        }

        /// <summary>
        /// When true, denials still return false but no dialog is shown, letting a caller test a
        /// permission silently.
        /// </summary>
        private bool isNoMsg;

        public bool IsNoMsg {
            get { return isNoMsg; }
            set { isNoMsg = value; }
        }

        /// <summary>
        /// Returns true when the action is allowed and false otherwise. Every case ends in a
        /// return, and each lookup uses FirstOrDefault, so a missing record gives null and counts
        /// as denied. If several records share a ModuleCode, only the first one in list order is
        /// consulted.
        /// </summary>
        public bool Execute() {
            // With no permission list loaded, every action is allowed without any dialog. This
            // early exit must stay before the switch, because every branch below dereferences the
            // list.
            if (LoginStoring.ModuleAuthorityInfos == null)
                return true;
            // Several ModuleAuthority values share one case label group, so adding a new value
            // means placing it in the group whose module and right it should require. Any value
            // left out falls through to the default branch and is refused.
            switch (Module) {
                case ModuleAuthority.ReadPrice:
                    // ReadPrice needs both the purchase price record and the sale price record,
                    // unlike the two single-side cases below.
                    var price = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.PricePurchase);
                    var price1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.PriceSale);
                    // The && short-circuits, so at most one dialog appears. For example, if the
                    // purchase record is Read but no sale record exists, the first check returns
                    // true, the second shows the warning and returns false, and the result is
                    // false. If the purchase record fails, the sale record is never checked.
                    return CheckAuthority(price != null && price.Authority == AuthorityFlag.Read, "NoAuthorityContactAdminMsg")
                           && CheckAuthority(price1 != null && price1.Authority == AuthorityFlag.Read, "NoAuthorityContactAdminMsg");
                case ModuleAuthority.ReadPurchaseOrderPrice:
                    var price2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.PricePurchase);
                    return CheckAuthority(price2 != null && price2.Authority == AuthorityFlag.Read, "NoAuthorityContactAdminMsg");
                case ModuleAuthority.ReadSaleOrderPrice:
                    var price3 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.PriceSale);
                    return CheckAuthority(price3 != null && price3.Authority == AuthorityFlag.Read, "NoAuthorityContactAdminMsg");
                #region 商品
                // The generic Add value shares this group, so it is judged only by the product
                // record's IsAdd, not by any other module.
                case ModuleAuthority.Add:
                case ModuleAuthority.AddProduct:
                    var commodity4 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Prod);
                    return CheckAuthority((commodity4 != null && commodity4.IsAdd), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.DeleteProduct:
                    var commodity5 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Prod);
                    return CheckAuthority((commodity5 != null && commodity5.IsDelete), "NoAuthorityContactAdminMsg");
                // Product and ProductManagement need the modify right here, not read. For example,
                // a product record with IsRead true and IsModify false denies ProductManagement.
                case ModuleAuthority.Modify:
                case ModuleAuthority.Product:
                case ModuleAuthority.ProductManagement:
                case ModuleAuthority.ModifyProduct:
                    var commodity1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Prod);
                    return CheckAuthority((commodity1 != null && commodity1.IsModify), "NoAuthorityContactAdminMsg");
                // Read-level product access. A product record with IsRead false refuses all four
                // values here, even if IsModify is true, because only IsRead is tested.
                case ModuleAuthority.ProductBase:
                case ModuleAuthority.ProductShare:
                case ModuleAuthority.GoodSelectionMenu:
                case ModuleAuthority.ReadProduct:
                    var commodity2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Prod);
                    return CheckAuthority((commodity2 != null && commodity2.IsRead), "NoAuthorityContactAdminMsg");
                #endregion
                #region 供应商
                case ModuleAuthority.AddSupplier:
                    var supplier4 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Supplier);
                    return CheckAuthority((supplier4 != null && supplier4.IsAdd), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.DeleteSupplier:
                    var supplier5 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Supplier);
                    return CheckAuthority((supplier5 != null && supplier5.IsDelete), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.Supplier:
                // Supplier and this value share the modify group with ModifySupplier, so they
                // require IsModify on the supplier record.
                case ModuleAuthority.供應商:
                case ModuleAuthority.ModifySupplier:
                    var supplier1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Supplier);
                    return CheckAuthority((supplier1 != null && supplier1.IsModify), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.ReadSupplier:
                    var supplier2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Supplier);
                    return CheckAuthority((supplier2 != null && supplier2.IsRead), "NoAuthorityContactAdminMsg");
                #endregion
                #region 会员
                case ModuleAuthority.AddCustomer:
                    var customer4 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Customer);
                    return CheckAuthority((customer4 != null && customer4.IsAdd), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.DeleteCustomer:
                    var customer5 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Customer);
                    return CheckAuthority((customer5 != null && customer5.IsDelete), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.CustomerManagement:
                // Each of these five values is decided by the customer record's IsModify alone.
                case ModuleAuthority.VisibleCustomer_SupplierManage:
                case ModuleAuthority.AssignChildAccountCustomer:
                case ModuleAuthority.ManageContactRecord:
                case ModuleAuthority.ModifyCustomer:
                    var customer1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Customer);
                    return CheckAuthority((customer1 != null && customer1.IsModify), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.ReadCustomer:
                    var customer2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Customer);
                    return CheckAuthority((customer2 != null && customer2.IsRead), "NoAuthorityContactAdminMsg");
                #endregion
                #region 询价单
                // DocLibrary_Inquery is decided by the add right on the inquiry record.
                case ModuleAuthority.DocLibrary_Inquery:
                case ModuleAuthority.AddInquireBill:
                    var InquireBill4 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Inquiry);
                    return CheckAuthority((InquireBill4 != null && InquireBill4.IsAdd), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.DeleteInquireBill:
                    var InquireBill5 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Inquiry);
                    return CheckAuthority((InquireBill5 != null && InquireBill5.IsDelete), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.ModifyInquireBill:
                    var InquireBill1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Inquiry);
                    return CheckAuthority((InquireBill1 != null && InquireBill1.IsModify), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.ReadInquireBill:
                    var InquireBill2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Inquiry);
                    return CheckAuthority((InquireBill2 != null && InquireBill2.IsRead), "NoAuthorityContactAdminMsg");
                #endregion
                #region 采购
                // The purchase groups also take the generic Delete, Write and Read values. The
                // plain names therefore depend on the purchase record's IsDelete, IsModify and
                // IsRead, while generic Add and Modify depend on the product record.
                case ModuleAuthority.ManualIssueInvoiceNew:
                case ModuleAuthority.AddPurchaseOrderBill:
                    var PurchaseOrderBill4 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Purchase);
                    return CheckAuthority((PurchaseOrderBill4 != null && PurchaseOrderBill4.IsAdd), "NoAuthorityContactAdminMsg");
                // Any of these three values needs IsDelete on the purchase record; a null record
                // or a false flag both refuse the action with one warning.
                case ModuleAuthority.Delete:
                case ModuleAuthority.ManualIssueInvoiceDelete:
                case ModuleAuthority.DeletePurchaseOrderBill:
                    var PurchaseOrderBill5 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Purchase);
                    return CheckAuthority((PurchaseOrderBill5 != null && PurchaseOrderBill5.IsDelete), "NoAuthorityContactAdminMsg");
                // Write and PaymentModify map to the purchase record's modify right.
                case ModuleAuthority.Write:
                case ModuleAuthority.PaymentModify:
                case ModuleAuthority.ManualIssueInvoiceModify:
                case ModuleAuthority.ModifyPurchaseOrderBill:
                    var PurchaseOrderBill1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Purchase);
                    return CheckAuthority((PurchaseOrderBill1 != null && PurchaseOrderBill1.IsModify), "NoAuthorityContactAdminMsg");
                // OrderBill_Query is judged by the purchase record's read right.
                case ModuleAuthority.Read:
                case ModuleAuthority.OrderBill_Query:
                case ModuleAuthority.ReadPurchaseOrderBill:
                    var PurchaseOrderBill2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Purchase);
                    return CheckAuthority((PurchaseOrderBill2 != null && PurchaseOrderBill2.IsRead), "NoAuthorityContactAdminMsg");
                #endregion
                #region 销售
                // Finance, payment and invoice additions are all decided by the sale record's
                // IsAdd. The delete, modify and read groups that follow use the same record with
                // IsDelete, IsModify and IsRead.
                case ModuleAuthority.Finance_SaleOrderAdd:
                case ModuleAuthority.SalePayment_New:
                case ModuleAuthority.BillInvoiceNew:
                case ModuleAuthority.AddSaleOrderBill:
                    var SaleOrderBill4 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Sale);
                    return CheckAuthority((SaleOrderBill4 != null && SaleOrderBill4.IsAdd), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.Finance_SaleOrderDelete:
                case ModuleAuthority.SalePayment_Delete:
                case ModuleAuthority.BillInvoiceDelete:
                case ModuleAuthority.DeleteSaleOrderBill:
                    var SaleOrderBill5 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Sale);
                    return CheckAuthority((SaleOrderBill5 != null && SaleOrderBill5.IsDelete), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.Finance_SaleOrderModify:
                case ModuleAuthority.SalePayment_Edit:
                case ModuleAuthority.BillInvoiceModify:
                case ModuleAuthority.ModifySaleOrderBill:
                    var SaleOrderBill1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Sale);
                    return CheckAuthority((SaleOrderBill1 != null && SaleOrderBill1.IsModify), "NoAuthorityContactAdminMsg");
                // OrderLogViewMenu and the bare Sale value need only read access on the sale
                // record.
                case ModuleAuthority.Sale:
                case ModuleAuthority.Finance_SaleOrder:
                case ModuleAuthority.OrderLogViewMenu:
                case ModuleAuthority.ReadSaleOrderBill:
                    var SaleOrderBill2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Sale);
                    return CheckAuthority((SaleOrderBill2 != null && SaleOrderBill2.IsRead), "NoAuthorityContactAdminMsg");
                #endregion
                #region 采购入库
                case ModuleAuthority.AddEnterBill:
                    var enterBill4 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Enter);
                    return CheckAuthority((enterBill4 != null && enterBill4.IsAdd), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.DeleteEnterBill:
                    var enterBill5 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Enter);
                    return CheckAuthority((enterBill5 != null && enterBill5.IsDelete), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.ModifyEnterBill:
                    var enterBill1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Enter);
                    return CheckAuthority((enterBill1 != null && enterBill1.IsModify), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.ReadEnterBill:
                    var enterBill2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Enter);
                    return CheckAuthority((enterBill2 != null && enterBill2.IsRead), "NoAuthorityContactAdminMsg");
                #endregion
                #region 销售出库
                // The Product_WarehouseOutBill values are checked against the outbound record, not
                // the product record.
                case ModuleAuthority.Product_WarehouseOutBill:
                case ModuleAuthority.AddOutBill:
                    var outBill4 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Out);
                    return CheckAuthority((outBill4 != null && outBill4.IsAdd), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.Product_WarehouseOutBillDelete:
                case ModuleAuthority.DeleteOutBill:
                    var outBill5 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Out);
                    return CheckAuthority((outBill5 != null && outBill5.IsDelete), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.ModifyOutBill:
                    var outBill1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Out);
                    return CheckAuthority((outBill1 != null && outBill1.IsModify), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.ReadOutBill:
                    var outBill2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Out);
                    return CheckAuthority((outBill2 != null && outBill2.IsRead), "NoAuthorityContactAdminMsg");
                #endregion
                #region 盘点
                // Stocktake groups: CheckWarehouseCheck needs add, CheckWarehouseEdit needs modify
                // and CheckBillManage needs read on the check record.
                case ModuleAuthority.CheckWarehouseCheck:
                case ModuleAuthority.AddCheckBill:
                    var CheckBill4 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Check);
                    return CheckAuthority((CheckBill4 != null && CheckBill4.IsAdd), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.DeleteCheckBill:
                    var CheckBill5 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Check);
                    return CheckAuthority((CheckBill5 != null && CheckBill5.IsDelete), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.CheckWarehouseEdit:
                case ModuleAuthority.ModifyCheckBill:
                    var CheckBill1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Check);
                    return CheckAuthority((CheckBill1 != null && CheckBill1.IsModify), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.CheckBillManage:
                case ModuleAuthority.ReadCheckBill:
                    var CheckBill2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Check);
                    return CheckAuthority((CheckBill2 != null && CheckBill2.IsRead), "NoAuthorityContactAdminMsg");
                #endregion
                #region 调拨
                case ModuleAuthority.AddAllocateBill:
                    var AllocateBill4 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Allocate);
                    return CheckAuthority((AllocateBill4 != null && AllocateBill4.IsAdd), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.DeleteAllocateBill:
                    var AllocateBill5 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Allocate);
                    return CheckAuthority((AllocateBill5 != null && AllocateBill5.IsDelete), "NoAuthorityContactAdminMsg");
                // VipParkLot is decided by the allocate record's IsModify, and WarehouseCheckIn
                // below by its IsRead.
                case ModuleAuthority.VipParkLot:
                case ModuleAuthority.ModifyAllocateBill:
                    var AllocateBill1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Allocate);
                    return CheckAuthority((AllocateBill1 != null && AllocateBill1.IsModify), "NoAuthorityContactAdminMsg");
                case ModuleAuthority.WarehouseCheckIn:
                case ModuleAuthority.ReadAllocateBill:
                    var AllocateBill2 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Allocate);
                    return CheckAuthority((AllocateBill2 != null && AllocateBill2.IsRead), "NoAuthorityContactAdminMsg");
                #endregion
                #region 报表
                // VIP打印模板 shares the report rule with ReadReport.
                case ModuleAuthority.VIP打印模板:
                case ModuleAuthority.ReadReport:
                    var report = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Report);
                    // The report and message-centre cases compare Authority with
                    // AuthorityFlag.Read by equality rather than using the IsRead property. Only a
                    // record whose Authority is exactly that value passes.
                    return CheckAuthority((report != null && report.Authority == AuthorityFlag.Read), "NoAuthorityContactAdminMsg");
                #endregion
                #region 消息中心
                case ModuleAuthority.TodoList_Center:
                case ModuleAuthority.ReadMessageCenter:
                    var messages = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Task);
                    return CheckAuthority((messages != null && messages.Authority == AuthorityFlag.Read), "NoAuthorityContactAdminMsg");
                #endregion
                #region 是不是下级客户
                // Always denied whenever a permission list is loaded, so a method tagged with
                // IsSubChild proceeds only when ModuleAuthorityInfos is null. It still shows the
                // warning unless IsNoMsg is set.
                case ModuleAuthority.IsSubChild:
                    return CheckAuthority(false, "NoAuthorityContactAdminMsg");
                #endregion
                // Every value not listed above is refused. This branch repeats the dialog logic
                // inline instead of calling CheckAuthority(false), with the same result.
                default:
                    // The dialog is owned by Application.Current.MainWindow.
                    if(!IsNoMsg)
                        MessageDialogView.ShowWarning(System.Windows.Application.Current.MainWindow, "NoAuthorityContactAdminMsg", MessageDialogButton.OK);
                    return false;
            }
        }

        /// <summary>
        /// Central exit for every listed case: it passes a granted check straight through and, for
        /// a denial, optionally warns before returning false. Every caller passes the same msg
        /// string as the default, so the parameter only matters if a new case supplies a different
        /// one.
        /// </summary>
        private bool CheckAuthority(bool authority, string msg = "NoAuthorityContactAdminMsg") {
            // Returning before the dialog code means a granted check never touches the UI.
            if (authority) return true;
            // Shows at most one dialog per call, and IsNoMsg suppresses it without changing the
            // false result.
            if(!IsNoMsg)
                MessageDialogView.ShowWarning(System.Windows.Application.Current.MainWindow, msg, MessageDialogButton.OK);
            return false;
        }
    }
}
