/*
 * Five free-form product property value strings as plain auto-properties; the slots carry no names
 * or types.
 */
namespace Quabevo.Data.Entity.ReportInfo
{
    public class ProdCustomProp
    {
        #region NotifyProperty

        public string PropValue1 { get; set; }

        public string PropValue2 { get; set; }

        public string PropValue3 { get; set; }

        public string PropValue4 { get; set; }

        public string PropValue5 { get; set; }

        #endregion
    }
}
