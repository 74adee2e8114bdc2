/*
 * Three free-form purchase property value strings, stored as plain auto-properties.
 */
namespace Quabevo.Data.Entity.ReportInfo
{
    public class PurchaseCustomProp
    {
        #region NotifyProperty

        public string PropValue1 { get; set; }

        public string PropValue2 { get; set; }

        public string PropValue3 { get; set; }

        #endregion
    }
}
