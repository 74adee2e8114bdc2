/*
 * Gates method calls by the logged-in user's module permissions. An AuthorityAttribute names one
 * ModuleAuthority value, and Execute maps it to an AuthModule code, looks up that code in
 * LoginStoring.ModuleAuthorityInfos and tests the stored AuthorityFlag. Manage checks accept only
 * AuthorityFlag.Manage, while Read checks accept View or Manage. A denial returns false and,
 * unless IsNoMsg is set, shows a warning dialog over the application's main window. Execute is
 * this class's implementation of IPreProcessor.
 */
using System;
using System.Linq;
using System.Windows;
using Quabevo.Data.Entity.Authority;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;

namespace Quabevo.Module.Bill.Base
{
    /// <summary>
    /// Each Manage/Read pair is resolved in Execute against a single AuthModule code, except
    /// ManagePrice, which needs two codes, and IsSubChild, which looks up no code and always
    /// denies.
    /// </summary>
    public enum ModuleAuthority
    {
        ManagePrice,//管理价格
        ManageProduct, //管理产品
        ReadProduct,//查看产品
        ManageSupplier, //管理供应商
        ReadSupplier,//查看供应商
        ManageCustomer, //管理客户
        ReadCustomer,//查看客户
        ManageInquireBill, //管理询价
        ReadInquireBill, //查看询价
        ManagePurchaseOrderBill,//管理采购
        ReadPurchaseOrderBill, //查看采购
        ManageSaleOrderBill, //管理销售
        ReadSaleOrderBill, //查看销售
        ManageEnterBill, //管理进仓
        ReadEnterBill,  //查看进仓
        ManageOutBill, //管理出仓
        ReadOutBill, //查看出仓
        ManageCheckBill, //管理盘仓
        ReadCheckBill,//查看盘仓
        ManageReport, //管理报表
        ReadReport,//查看报表
        ManageMessageCenter, //管理消息中心
        ReadMessageCenter,//查看消息中心
        IsSubChild,//过滤子账号 
    }

    /// <summary>
    /// AllowMultiple lets one method carry several checks, and Inherited = false keeps an override
    /// from picking up the attributes of the method it overrides.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public class AuthorityAttribute : Attribute, IPreProcessor
    {
        #region 权限控制
        /// <summary>
        /// An attribute that never sets Module keeps the enum default of 0, which is ManagePrice,
        /// the first member, so it runs the two-code price check.
        /// </summary>
        private ModuleAuthority module;

        public ModuleAuthority Module
        {
            get { return module; }
            set { module = value; }
        }

        /// <summary>
        /// Defaults to false, so every denial shows a dialog unless the attribute sets IsNoMsg =
        /// true to deny silently.
        /// </summary>
        private bool isNoMsg;

        public bool IsNoMsg
        {
            get { return isNoMsg; }
            set { isNoMsg = value; }
        }

        /// <summary>
        /// Returns true when the permission is granted. Each case returns straight away, so only
        /// one lookup runs per call.
        /// </summary>
        public bool Execute()
        {
            // With no permission list loaded, every check passes, including IsSubChild, which
            // otherwise always denies.
            if (LoginStoring.ModuleAuthorityInfos == null) return true;
            switch (Module)
            {
                case ModuleAuthority.ManagePrice:
                    // Price management needs Manage on both the purchase-price and the sale-price
                    // entries. Because && short-circuits, a failed purchase check returns without
                    // looking at the sale check, so the user sees at most one dialog. For example,
                    // purchase at Manage and sale at View passes the first call and then fails the
                    // second.
                    var purchasePrice = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(
                        r => r.ModuleCode == AuthModule.PricePurchase);
                    var salePrice = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(
                        r => r.ModuleCode == AuthModule.PriceSale);
                    return CheckfAuthority(purchasePrice != null && purchasePrice.Authority == AuthorityFlag.Manage) &&
                           CheckfAuthority(salePrice != null && salePrice.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ManageProduct:
                    // FirstOrDefault uses the first entry with this code and ignores any later
                    // duplicates. A missing entry yields null, which counts as a denial.
                    var produce = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Prod);
                    return CheckfAuthority(produce != null && produce.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadProduct:
                    // Read checks accept Manage as well as View, so manage rights imply read
                    // rights. For example, an entry at View passes ReadProduct but fails
                    // ManageProduct, and an entry with any other flag fails both.
                    var produce1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Prod);
                    return
                        CheckfAuthority(produce1 != null &&
                                        (produce1.Authority == AuthorityFlag.View ||
                                         produce1.Authority == AuthorityFlag.Manage));
                case ModuleAuthority.ManageSupplier:
                    // Supplier checks follow the same pattern as the product checks, keyed on
                    // AuthModule.Supplier.
                    var supplier = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Supplier);
                    return CheckfAuthority(supplier != null && supplier.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadSupplier:
                    var supplier1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Supplier);
                    return
                        CheckfAuthority(supplier1 != null &&
                                        (supplier1.Authority == AuthorityFlag.View ||
                                         supplier1.Authority == AuthorityFlag.Manage));
                case ModuleAuthority.ManageCustomer:
                    var customer = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Customer);
                    return CheckfAuthority(customer != null && customer.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadCustomer:
                    var customer1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Customer);
                    return
                        CheckfAuthority(customer1 != null &&
                                        (customer1.Authority == AuthorityFlag.View ||
                                         customer1.Authority == AuthorityFlag.Manage));
                case ModuleAuthority.ManageInquireBill:
                    // Inquiry bills are keyed on AuthModule.Inquiry, and the Manage and Read
                    // variants differ only in which flags they accept.
                    var inquire = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(
                        r => r.ModuleCode == AuthModule.Inquiry);
                    return CheckfAuthority(inquire != null && inquire.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadInquireBill:
                    var inquire1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(
                        r => r.ModuleCode == AuthModule.Inquiry);
                    return
                        CheckfAuthority(inquire1 != null &&
                                        (inquire1.Authority == AuthorityFlag.View ||
                                         inquire1.Authority == AuthorityFlag.Manage));
                case ModuleAuthority.ManagePurchaseOrderBill:
                    // Purchase orders use AuthModule.Purchase, which is a separate code from
                    // AuthModule.PricePurchase used by the price check.
                    var purchase = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(
                        r => r.ModuleCode == AuthModule.Purchase);
                    return CheckfAuthority(purchase != null && purchase.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadPurchaseOrderBill:
                    var purchase1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(
                        r => r.ModuleCode == AuthModule.Purchase);
                    return
                        CheckfAuthority(purchase1 != null &&
                                        (purchase1.Authority == AuthorityFlag.View ||
                                         purchase1.Authority == AuthorityFlag.Manage));
                case ModuleAuthority.ManageSaleOrderBill:
                    var sale = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Sale);
                    return CheckfAuthority(sale != null && sale.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadSaleOrderBill:
                    var sale1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Sale);
                    return
                        CheckfAuthority(sale1 != null && (sale1.Authority == AuthorityFlag.View ||
                                                          sale1.Authority == AuthorityFlag.Manage));
                case ModuleAuthority.ManageEnterBill:
                    // Warehouse bills (enter, out and check) each have their own AuthModule code,
                    // so rights on one do not carry over to the others.
                    var enter = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Enter);
                    return CheckfAuthority(enter != null && enter.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadEnterBill:
                    var enter1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Enter);
                    return
                        CheckfAuthority(enter1 != null && (enter1.Authority == AuthorityFlag.View ||
                                                           enter1.Authority == AuthorityFlag.Manage));
                case ModuleAuthority.ManageOutBill:
                    var outB = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Out);
                    return CheckfAuthority(outB != null && outB.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadOutBill:
                    var outB1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Out);
                    return
                        CheckfAuthority(outB1 != null && (outB1.Authority == AuthorityFlag.View ||
                                                          outB1.Authority == AuthorityFlag.Manage));
                case ModuleAuthority.ManageCheckBill:
                    var check = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Check);
                    return CheckfAuthority(check != null && check.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadCheckBill:
                    var check1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Check);
                    return
                        CheckfAuthority(check1 != null && (check1.Authority == AuthorityFlag.View ||
                                                           check1.Authority == AuthorityFlag.Manage));

                case ModuleAuthority.ManageReport:
                    // Report checks use AuthModule.Report, with the same Manage-only and
                    // View-or-Manage rules as the other modules.
                    var report = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Report);
                    return CheckfAuthority(report != null && report.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadReport:
                    var report1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Report);
                    return
                        CheckfAuthority(report1 != null && (report1.Authority == AuthorityFlag.View ||
                                                            report1.Authority == AuthorityFlag.Manage));

                case ModuleAuthority.ManageMessageCenter:
                    // The message-center permissions are stored under AuthModule.Task, not under a
                    // code named after the message center.
                    var message = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Task);
                    return CheckfAuthority(message != null && message.Authority == AuthorityFlag.Manage);
                case ModuleAuthority.ReadMessageCenter:
                    var message1 = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.Task);
                    return
                        CheckfAuthority(message1 != null && (message1.Authority == AuthorityFlag.View ||
                                                             message1.Authority == AuthorityFlag.Manage));
                // This case always fails and passes its own message, so the dialog names the
                // sub-account restriction rather than the generic text.
                case ModuleAuthority.IsSubChild:
                    return  CheckfAuthority(false, "子账号暂无权限。");
                // Every declared enum member has its own case, so only a Module value cast from an
                // undeclared integer reaches here. It is denied with the generic message, and
                // IsNoMsg is honoured here directly instead of through CheckfAuthority.
                default:
                    if (!IsNoMsg)
                        MessageDialogView.ShowWarning(Application.Current.MainWindow, "暂无权限，可联系管理员开通。",
                            MessageDialogButton.OK);
                    return false;
            }
        }

        /// <summary>
        /// 权限控制
        /// </summary>
        /// <param name="authority">权限标识</param>
        private bool CheckfAuthority(bool authority, string msg= "暂无权限，可联系管理员开通。")
        {
            // The result is just the incoming flag. The only side effect is the dialog, which
            // appears solely on denial.
            if (authority) return true;
            // The warning dialog is owned by Application.Current.MainWindow, and msg falls back to
            // the generic message unless the caller passes one, as the IsSubChild case does.
            if (!IsNoMsg)
                MessageDialogView.ShowWarning(Application.Current.MainWindow, msg, MessageDialogButton.OK);
            return false;
        }
        #endregion
    }
}
