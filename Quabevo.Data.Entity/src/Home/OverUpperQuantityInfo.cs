/*
 * A home to-do entry for a product whose stock is above its upper quantity. It copies product
 * fields from a ProdInfo and adds how much stock is over the limit. Its fields raise no change
 * events, so values are meant to be set once through New.
 */
using Quabevo.Core.WPF.Common.LanguageEx;

namespace Quabevo.Data.Entity.Home
{
    public class OverUpperQuantityInfo : ITodoBillInfo
    {
        private string _descitem;
        private decimal? _nowQuantity;
        private string _prodcustomno;
        private string _prodname;
        private string _unit;
        private decimal? _upperQuantity;
        private bool? _isDemo;
        private decimal? _needOutQuantity;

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

        public decimal? UpperQuantity
        {
            get { return _upperQuantity; }
            set { _upperQuantity = value; }
        }

        public decimal? NeedOutQuantity
        {
            get { return _needOutQuantity; }
            set { _needOutQuantity = value; }
        }

        public bool? IsDemo
        {
            // An unset value reads as false, so the getter never returns null.
            get { return _isDemo ?? false; }
            set { _isDemo = value; }
        }

        public TodoInfo TodoInfo { get; set; }

        /// <summary>
        /// NeedOutQuantity is NowQuantity minus UpperQuantity, with a null taken as 0. Example: 120
        /// in stock against an upper limit of 100 gives 20. A null NowQuantity with a limit of 50
        /// gives -50.
        /// </summary>
        public static OverUpperQuantityInfo New(ProdInfo billInfo, TodoInfo todoInfo)
        {
            return new OverUpperQuantityInfo() { TodoInfo = todoInfo, ProdName = billInfo.ProdName, ProdCustomNo = billInfo.ProdCustomNo, Unit = billInfo.Unit, DescItem = billInfo.DescItem, NowQuantity = billInfo.NowQuantity, UpperQuantity = billInfo.UpperQuantity, IsDemo = billInfo.IsDemo, NeedOutQuantity = (billInfo.NowQuantity ?? 0) - (billInfo.UpperQuantity ?? 0) };
        }

    }
}
