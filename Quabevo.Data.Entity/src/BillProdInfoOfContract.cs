/*
 * Entity carrying the product details kept with a contract bill: category path, discount flag and
 * rate, reference price and owning module. Every setter stores the new value and then raises
 * NotifyOfPropertyChange for that property, so a handler reading the property sees the updated
 * value. No setter compares with the old value, so assigning the same value still raises a
 * notification. Nothing here ties IsDiscount to DiscountRate; either can be set without the other.
 */
using System;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 每个单据保存保留对应的物品信息，包含客户信息，比如物品名，单位，描述信息，客户物品编码
    /// </summary>    
    public class BillProdInfoOfContract : NotifyEntity
    {
        #region 变量


        private string _categoryfullname;
        private Boolean _isdiscount;
        /// <summary>
        /// Nullable, so a line can have no rate or reference price; null is kept as it is rather
        /// than turned into zero.
        /// </summary>
        private decimal? _discountrate;
        private decimal? _referenceprice;

        #endregion
        #region 属性

        /// <summary>
        /// 类别全名
        /// </summary>
        public string CategoryFullName
        {
            get
            {
                return this._categoryfullname;
            }
            set
            {
                this._categoryfullname = value;
                // The expression picks the property whose name goes out with the notification.
                this.NotifyOfPropertyChange(() => this.CategoryFullName);
            }
        }
        /// <summary>
        /// 是否优惠
        /// </summary>
        public Boolean IsDiscount
        {
            get
            {
                return this._isdiscount;
            }
            set
            {
                this._isdiscount = value;
                this.NotifyOfPropertyChange(() => this.IsDiscount);
            }
        }

        /// <summary>
        /// 优惠比例
        /// </summary>
        public decimal? DiscountRate
        {
            get
            {
                return this._discountrate;
            }
            set
            {
                this._discountrate = value;
                this.NotifyOfPropertyChange(() => this.DiscountRate);
            }
        }
        
        /// <summary>
        /// 参考价格
        /// </summary>
        public decimal? ReferencePrice
        {
            get
            {
                return this._referenceprice;
            }
            set
            {
                this._referenceprice = value;
                this.NotifyOfPropertyChange(() => this.ReferencePrice);
            }
        }

        private SystemModule _systemModule;
        /// <summary>
        /// 所属模块
        /// </summary>
        public SystemModule SystemModule
        {
            get { return _systemModule; }
            set
            {
                _systemModule = value;
                this.NotifyOfPropertyChange(() => SystemModule);
            }
        }
        #endregion
        /// <summary>
        /// Intentionally empty: this entity owns no collections to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
