/*
 * Holder of five custom property strings numbered one to five, with no base class, JSON mapping or
 * behavior; every value is null until assigned.
 */
namespace Quabevo.Data.Entity.ReportInfo {
    /// <summary>
    /// 客户自定义属性差异
    /// </summary>
    public class SupplierCustomProp {
        public string PropValue1 {
            get;
            set;
        }

        public string PropValue2 {
            get;
            set;
        }

        public string PropValue3 {
            get;
            set;
        }

        public string PropValue4 {
            get;
            set;
        }

        public string PropValue5 {
            get;
            set;
        }
    }
}
