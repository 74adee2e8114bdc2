/*
 * A home to-do entry for a product whose stock is below its lower quantity. It copies product
 * fields from a ProdInfo and adds how much stock is needed to reach the limit. Its fields raise no
 * change events, so values are meant to be set once through New.
 */
using Quabevo.Core.WPF.Common.LanguageEx;

namespace Quabevo.Data.Entity.Home
{
    public class UnderLowerQuantityInfo : ITodoBillInfo
    {
        private string _descitem;
        private decimal? _nowQuantity;
        private string _prodcustomno;
        private string _prodname;
        private string _unit;
        private decimal? _lowerQuantity;
        private bool? _isDemo;
        private decimal? _needEnterQuantity;
        public string ProdName
        {
            get { return _prodname; }
            set { _prodname = value; }
        }
        public string ProdCustomNo
        {
            get { return _prodcustomno; }
            set { _prodcustomno = value; }
        }
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        public string DescItem
        {
            get { return _descitem; }
            set { _descitem = value; }
        }
        public decimal? NowQuantity
        {
            get { return _nowQuantity; }
            set { _nowQuantity = value; }
        }
        public decimal? LowerQuantity
        {
            get { return _lowerQuantity; }
            set { _lowerQuantity = value; }
        }
        public decimal? NeedEnterQuantity
        {
            get { return _needEnterQuantity; }
            set { _needEnterQuantity = value; }
        }
        public bool? IsDemo
        {
            // An unset value reads as false, so the getter never returns null.
            get { return _isDemo ?? false; }
            set { _isDemo = value; }
        }

        public TodoInfo TodoInfo { get; set; }

        /// <summary>
        /// NeedEnterQuantity is LowerQuantity minus NowQuantity, with a null taken as 0. Example: a
        /// lower limit of 50 with 30 in stock gives 20. When stock is already at or above the
        /// limit, the result is zero or negative.
        /// </summary>
        public static UnderLowerQuantityInfo New(ProdInfo billInfo, TodoInfo todoInfo)
        {
            return new UnderLowerQuantityInfo() { TodoInfo = todoInfo, ProdName = billInfo.ProdName, ProdCustomNo = billInfo.ProdCustomNo, Unit = billInfo.Unit, DescItem = billInfo.DescItem, NowQuantity = billInfo.NowQuantity, LowerQuantity = billInfo.LowerQuantity, IsDemo = billInfo.IsDemo, NeedEnterQuantity = (billInfo.LowerQuantity ?? 0) - (billInfo.NowQuantity ?? 0)};
        }
    }
}
