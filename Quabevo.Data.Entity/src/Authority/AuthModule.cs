/*
 * Defines the permission modules as fixed two-digit string codes. It sorts them into three display
 * groups, gives each a position inside its group, lists which permission flags each module offers,
 * records related codes for some modules and looks up a display name for each. Everything is
 * static and built once, when the type is first used. ModuleAuthorityInfo reads SortNumInGroup and
 * ModuleNames by module code, and ModuleAuthorityFlags is filled from the bit values in
 * AuthorityFlag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quabevo.Data.Entity.Authority
{
    /// <summary>
    /// Static field initializers run in textual order, so the code strings must stay above the
    /// lists and dictionaries that use them; moved below, the lists would hold nulls and the
    /// dictionaries would throw on a null key. A repeated key in any dictionary initializer also
    /// throws while the type initializes, which makes every member unusable. A new code needs
    /// entries in SortNumInGroup and ModuleNames, because ModuleAuthorityInfo indexes both without
    /// a check.
    /// </summary>
    public class AuthModule
    {
        /// <summary>
        /// 商品
        /// </summary>
        public static readonly string Prod = "01";
        /// <summary>
        /// 供应商
        /// </summary>
        public static readonly string Supplier = "02";
        /// <summary>
        /// 客户
        /// </summary>
        public static readonly string Customer = "03";
        /// <summary>
        /// 询价单
        /// </summary>
        public static readonly string Inquiry = "04";
        /// <summary>
        /// 采购订单
        /// </summary>
        public static readonly string Purchase = "05";
        /// <summary>
        /// 销售订单
        /// </summary>
        public static readonly string Sale = "06";
        /// <summary>
        /// 入库单
        /// </summary>
        public static readonly string Enter = "07";
        /// <summary>
        /// 出库单
        /// </summary>
        public static readonly string Out = "08";
        /// <summary>
        /// 盘点单
        /// </summary>
        public static readonly string Check = "09";
        /// <summary>
        /// 统计分析
        /// </summary>
        public static readonly string Report = "10";
        /// <summary>
        /// 通知
        /// </summary>
        public static readonly string Task = "11";
        /// <summary>
        /// 销售订单价格
        /// </summary>
        public static readonly string PriceSale = "12";
        /// <summary>
        /// 采购订单价格
        /// </summary>
        public static readonly string PricePurchase = "13";
        /// <summary>
        /// 调拨单
        /// </summary>
        public static readonly string Allocate = "14";

        /// <summary>
        /// 基本资料组
        /// </summary>
        public static readonly List<string> BasicGroup = new List<string>()
        {
            Prod, Supplier, Customer
        };

        /// <summary>
        /// 业务单据组
        /// </summary>
        public static readonly List<string> BizGroup = new List<string>()
        {
            Inquiry, Purchase, Sale, Enter, Out, Check, Allocate
        };

        /// <summary>
        /// 其他组
        /// </summary>
        public static readonly List<string> OtherGroup = new List<string>()
        {
            PricePurchase, PriceSale, Report, Task
        };

        /// <summary>
        /// Gives each module its 1-based position inside its own group, in the same order as
        /// BasicGroup, BizGroup and OtherGroup. Numbers restart at 1 in each group, so Prod,
        /// Inquiry and PricePurchase all have 1, and only the group plus the number gives a unique
        /// order. ModuleAuthorityInfo.SortNum reads this by indexer, so a code absent here throws
        /// KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<string, int> SortNumInGroup = new Dictionary<string, int>()
        {
            { Prod, 1 },
            { Supplier, 2 },
            { Customer, 3 },
            { Inquiry, 1 },
            { Purchase, 2 },
            { Sale, 3 },
            { Enter, 4 },
            { Out, 5 },
            { Check, 6 },
            { Allocate, 7 },
            { PricePurchase, 1 },
            { PriceSale, 2 },
            { Report, 3 },
            { Task, 4 },
        };

        /// <summary>
        /// The ten modules of the basic and business groups offer Add, Delete, Modify and Read. The
        /// four modules of the other group offer Read only. As a mask, a full set is 8+4+2+1 = 15
        /// and a read-only set is 1.
        /// </summary>
        public static readonly Dictionary<string, List<int>> ModuleAuthorityFlags = new Dictionary<string, List<int>>()
        {
            { Prod, new List<int>() { AuthorityFlag.Add, AuthorityFlag.Delete, AuthorityFlag.Modify, AuthorityFlag.Read } },
            { Supplier, new List<int>() { AuthorityFlag.Add, AuthorityFlag.Delete, AuthorityFlag.Modify, AuthorityFlag.Read } },
            { Customer, new List<int>() { AuthorityFlag.Add, AuthorityFlag.Delete, AuthorityFlag.Modify, AuthorityFlag.Read } },
            { Inquiry, new List<int>() { AuthorityFlag.Add, AuthorityFlag.Delete, AuthorityFlag.Modify, AuthorityFlag.Read } },
            { Purchase, new List<int>() { AuthorityFlag.Add, AuthorityFlag.Delete, AuthorityFlag.Modify, AuthorityFlag.Read } },
            { Sale, new List<int>() { AuthorityFlag.Add, AuthorityFlag.Delete, AuthorityFlag.Modify, AuthorityFlag.Read } },
            { Enter, new List<int>() { AuthorityFlag.Add, AuthorityFlag.Delete, AuthorityFlag.Modify, AuthorityFlag.Read } },
            { Out, new List<int>() { AuthorityFlag.Add, AuthorityFlag.Delete, AuthorityFlag.Modify, AuthorityFlag.Read } },
            { Check, new List<int>() { AuthorityFlag.Add, AuthorityFlag.Delete, AuthorityFlag.Modify, AuthorityFlag.Read } },
            { Allocate, new List<int>() { AuthorityFlag.Add, AuthorityFlag.Delete, AuthorityFlag.Modify, AuthorityFlag.Read } },
            { PricePurchase, new List<int>() { AuthorityFlag.Read } },
            { PriceSale, new List<int>() { AuthorityFlag.Read } },
            { Report, new List<int>() { AuthorityFlag.Read } },
            { Task, new List<int>() { AuthorityFlag.Read } },
        };

        /// <summary>
        /// Purchase, Sale, Enter, Out, Check and Allocate each map to Report, and each price module
        /// maps to its own order module plus Report. Inquiry, Report, Task and the basic group have
        /// no key, so reading them needs ContainsKey or TryGetValue.
        /// </summary>
        public static readonly Dictionary<string, List<string>> NonAuthRelations = new Dictionary<string, List<string>>()
        {
            { Purchase, new List<string>() { Report } },
            { Sale, new List<string>() { Report } },
            { Enter, new List<string>() { Report } },
            { Out, new List<string>() { Report } },
            { Check, new List<string>() { Report } },
            { Allocate, new List<string>() { Report }},
            { PricePurchase, new List<string>() { Purchase, Report } },
            { PriceSale, new List<string>() { Sale, Report } },
        };

        public static readonly Dictionary<string, string> ModuleNames = new Dictionary<string, string>() 
        { 
            { Prod, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("Prod") }, 
            { Supplier, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("Supplier") }, 
            { Customer, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("Customer") }, 
            { Inquiry, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("InquiryBill") }, 
            { Purchase, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("PurchaseOrderBill") }, 
            { Sale, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("SaleOrderBill") }, 
            { Enter, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("EnterBill") }, 
            { Out, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("OutBill") }, 
            { Check, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("CheckBill") }, 
            { Allocate, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("AllocateBill") }, 
            { Report, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("Report") },
            { Task, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("ToDoList") },             
            { PricePurchase, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("PurchaseOrderPrice") },
            { PriceSale, Core.WPF.Common.LanguageEx.LanguageReader.GetValue("SaleOrderPrice") } 
        };
    }
}
