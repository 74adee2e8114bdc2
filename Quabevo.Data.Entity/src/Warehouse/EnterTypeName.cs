/*
 * Turns an EnterType into the display name of a warehouse-entry kind. Six kinds are looked up by
 * resource key through LanguageReader, three return fixed Chinese text, and any other value falls
 * back to the enum's own text.
 */
using Quabevo.Core.WPF.Common.LanguageEx;

namespace Quabevo.Data.Entity.Warehouse
{
    public class EnterTypeName
    {
        public static string GetValue(EnterType type)
        {
            switch (type)
            {
                case EnterType.PurchaseEnter:
                    return LanguageReader.GetValue("PurchaseEnterWarehouse");
                case EnterType.OtherEnter:
                    return LanguageReader.GetValue("OtherEnterWarehouse");
                case EnterType.CheckEnter:
                    return LanguageReader.GetValue("CheckEnterWarehouse");
                case EnterType.SaleEnter:
                    // SaleEnter reads the sale-return key, not a sale-entry key.
                    return LanguageReader.GetValue("SaleReturnWarehouse");
                case EnterType.AllocateEnter:
                    return LanguageReader.GetValue("AllocateEnterWarehouse");
                case EnterType.ProduceEnter:
                    return LanguageReader.GetValue("ProduceEnterWarehouse");
                case EnterType.OutSourceEnter:
                    return "委外成品入库";
                case EnterType.ProductionReturnEnter:
                    return "生产退料";
                case EnterType.SubcontractingReturnEnter:
                    return "委外退料";
            }
            // Reached for any value without a case. An undefined numeric value, for example 99,
            // prints as "99".
            return type.ToString();
        }
    }
}
