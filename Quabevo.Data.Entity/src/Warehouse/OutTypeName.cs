/*
 * Turns an OutType value into display text. Most values go through LanguageReader resource keys.
 * OutSourceOut and ProductionPickingOut return fixed Chinese text whatever the current language,
 * and any other value returns the enum member's name.
 */
using Quabevo.Core.WPF.Common.LanguageEx;

namespace Quabevo.Data.Entity.Warehouse
{
    public class OutTypeName
    {
        public static string GetValue(OutType type)
        {
            switch (type)
            {
                case OutType.InternalUsing:
                    {
                        return LanguageReader.GetValue("InternalUsing");
                    }
                case OutType.CheckOut:
                    {
                        return LanguageReader.GetValue("CheckOutWarehouse");
                    }
                case OutType.SellingOut:
                    {
                        return LanguageReader.GetValue("SellingOutWarehouse");
                    }
                case OutType.ReturnedOut:
                    {
                        return LanguageReader.GetValue("ReturnedOutWarehouse");
                    }
                case OutType.OtherOut:
                    {
                        return LanguageReader.GetValue("OtherOutWarehouse");
                    }
                case OutType.AllocateOut:
                    {
                        return LanguageReader.GetValue("AllocateOutWarehouse");
                    }
                case OutType.OutSourceOut:
                    {
                        // Returned as literal text, so it does not change with the selected
                        // language.
                        return "委外领料";
                    }
                case OutType.ProductionPickingOut:
                    {
                        return "生产领料";
                    }
                default:
                    // Values with no case, including numbers outside the enum, fall back to the
                    // enum's ToString text.
                    return type.ToString();
            }
        }
    }
}
