/*
 * Holds static lookup tables keyed by SystemModule: a default serial-number prefix and a Chinese
 * display name for the same twelve modules, plus a table of custom serial-number settings that
 * starts empty. GetCustomPropModule maps a module to the CustomPropType that holds its custom
 * properties. The tables are static fields shared by the whole process, and the class has no
 * instance state.
 */
using System.Collections.Generic;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 模块相关配置
    /// </summary>
    public class ModuleConfig
    {
        /// <summary>
        /// Reading a module that is not among these twelve keys through the indexer throws
        /// KeyNotFoundException; TryGetValue or ContainsKey avoids that. readonly only fixes the
        /// reference, so entries can still be added, removed or replaced at run time.
        /// </summary>
        public static readonly Dictionary<SystemModule, string> SerialNumDefaultPrefix = new Dictionary<SystemModule, string>
                                                 {
                                                     { SystemModule.Product, "WP" },
                                                     { SystemModule.Supplier, "GYS" },
                                                     { SystemModule.PurchaseOrder, "DD" },
                                                     { SystemModule.SaleOrder, "XS" },
                                                     { SystemModule.EnterWarehouse, "RK" },
                                                     { SystemModule.OutWarehouse, "CK" },
                                                     { SystemModule.CheckWarehouse, "PD" },
                                                     { SystemModule.Payment, "FK" },
                                                     { SystemModule.Invoice, "FP" },
                                                     { SystemModule.Inquiry, "XJ" },
                                                     { SystemModule.Quotation, "BJ" },
                                                     { SystemModule.Customer, "KH" }
                                                 };

        /// <summary>
        /// Has exactly the same twelve keys as SerialNumDefaultPrefix, so a module found in one
        /// table is found in the other; keep both in step when adding a module.
        /// </summary>
        public static readonly Dictionary<SystemModule, string> ModuleChsName = new Dictionary<SystemModule, string>
                                                                                    {
                                                                                        { SystemModule.Product, "物品" },
                                                                                     { SystemModule.Supplier, "供应商" },
                                                                                     { SystemModule.PurchaseOrder, "采购订单" },
                                                                                     { SystemModule.SaleOrder, "销售订单" },
                                                                                     { SystemModule.EnterWarehouse, "入库单" },
                                                                                     { SystemModule.OutWarehouse, "出库单" },
                                                                                     { SystemModule.CheckWarehouse, "盘点单" },
                                                                                     { SystemModule.Payment, "付款" },
                                                                                     { SystemModule.Invoice, "发票" },
                                                                                     { SystemModule.Inquiry, "询价" },
                                                                                     { SystemModule.Quotation, "报价" },
                                                                                     { SystemModule.Customer, "客户" }
                                                                                    };

        /// <summary>
        /// Starts empty; entries appear only if other code adds them. As a static Dictionary it is
        /// shared by every caller and does no locking of its own.
        /// </summary>
        public static readonly Dictionary<SystemModule, CustomSerialNumSetting> CustomSerialNumSetting = new Dictionary<SystemModule, CustomSerialNumSetting>();

        public static CustomPropType GetCustomPropModule(SystemModule systemModule)
        {
            // Only seven modules have a custom property type. Every other value, for example
            // SystemModule.Invoice or SystemModule.CheckWarehouse, falls to default and returns
            // CustomPropType.None, so callers test for None instead of catching an exception.
            switch (systemModule)
            {
                case SystemModule.Product:
                    return CustomPropType.ProdCustomPropInfo;
                case SystemModule.Supplier:
                    return CustomPropType.SupplierCustomPropInfo;
                case SystemModule.Customer:
                    return CustomPropType.CustomerCustomPropInfo;
                case SystemModule.PurchaseOrder:
                    return CustomPropType.OrderBillCustomPropInfo;
                case SystemModule.SaleOrder:
                    return CustomPropType.SaleCustomPropInfo;
                case SystemModule.EnterWarehouse:
                    return CustomPropType.EnterWareCustomPropInfo;
                case SystemModule.OutWarehouse:
                    return CustomPropType.OutWareCustomPropInfo;
                default: return CustomPropType.None;
            }
        }
    }
}
