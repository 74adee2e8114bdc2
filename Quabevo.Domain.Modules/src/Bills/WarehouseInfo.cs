/*
 * Holds the stock record for one product: its starting, current, upper-limit and lower-limit
 * quantities, remarks, and a flag to ignore stock warnings. Every setter raises a property-change
 * notification. Status derives a stock-state label from the quantities, and WarningFlag is true
 * for any label other than "正常". The Copy factories build a record from a product, with zero
 * current stock, or from another record.
 */
namespace Quabevo.Domain.Modules.Bills
{
    using System;

    using Quabevo.Domain.Infrastructure;
    using Quabevo.Domain.Modules.Products;
    using System.Linq.Expressions;

    public class WarehouseInfo : NotifyEntity
    {
        #region 变量

        private ProdInfo _prodInfo;

        private String _prodNo;
        private Decimal? _originalQuantity;
        private Decimal? _upperQuantity;
        private Decimal? _lowerQuantity;
        private Decimal? _nowQuantity;

        private String _remarks;

        private Boolean _isIgnoreRemind;

        #endregion

        #region 属性

        /// <summary>
        ///     产品信息
        /// </summary>
        public virtual ProdInfo ProdInfo
        {
            get { return this._prodInfo; }
            set
            {
                this._prodInfo = value;
                this.NotifyOfPropertyChange(() => this.ProdInfo);
            }
        }

        /// <summary>
        ///     产品号
        /// </summary>
        public virtual String ProdNo
        {
            get { return this._prodNo; }
            set
            {
                this._prodNo = value;
                this.NotifyOfPropertyChange(() => this.ProdNo);
            }
        }

        /// <summary>
        ///     初始库存
        /// </summary>
        public virtual Decimal? OriginalQuantity
        {
            get { return this._originalQuantity; }
            set
            {
                this._originalQuantity = value;
                this.NotifyOfPropertyChange(() => this.OriginalQuantity);
            }
        }

        /// <summary>
        ///     库存上限
        /// </summary>
        public virtual Decimal? UpperQuantity
        {
            get { return this._upperQuantity; }
            set
            {
                this._upperQuantity = value;
                this.NotifyOfPropertyChange(() => this.UpperQuantity);
            }
        }

        /// <summary>
        ///     库存下限
        /// </summary>
        public virtual Decimal? LowerQuantity
        {
            get { return this._lowerQuantity; }
            set
            {
                this._lowerQuantity = value;
                this.NotifyOfPropertyChange(() => this.LowerQuantity);
            }
        }

        /// <summary>
        ///     当前库存
        /// </summary>
        public virtual Decimal? NowQuantity
        {
            get { return this._nowQuantity; }
            set
            {
                this._nowQuantity = value;
                this.NotifyOfPropertyChange(() => this.NowQuantity);
            }
        }

        /// <summary>
        /// True for "负库存", "超出库存上限" and "低于库存下限". False only for "正常".
        /// </summary>
        public virtual Boolean WarningFlag
        {
            get
            {
                return this.Status != "正常";
            }
        }

        /// <summary>
        ///     备注
        /// </summary>
        public virtual String Remarks
        {
            get { return this._remarks; }
            set
            {
                this._remarks = value;
                this.NotifyOfPropertyChange(() => this.Remarks);
            }
        }

        public virtual String Status
        {
            get
            {
                // Negative stock is checked first, so it wins over any limit check.
                if (this.NowQuantity != null && (Decimal) this.NowQuantity < 0)
                    return "负库存";
                // Comparisons with a null Decimal? are false, so a missing limit or missing
                // current quantity never triggers a warning. With NowQuantity 5 and LowerQuantity
                // null, the first part is false, and the code then reaches the final "正常".
                if ((this.NowQuantity == null || this.LowerQuantity <= this.NowQuantity) &&
                    (this.UpperQuantity == null || this.NowQuantity <= this.UpperQuantity))
                    return "正常";
                // Example: NowQuantity 25, UpperQuantity 20 gives "超出库存上限". NowQuantity 5,
                // LowerQuantity 10, UpperQuantity 20 fails here and gives "低于库存下限" below.
                if ((this.UpperQuantity != null && this.NowQuantity > this.UpperQuantity))
                    return "超出库存上限";
                if (this.LowerQuantity != null && (this.NowQuantity < this.LowerQuantity))
                    return "低于库存下限";
                // Reached when the second check failed only because of a null value, such as a
                // null NowQuantity with a non-null UpperQuantity.
                return "正常";
            }
        }

        /// <summary>
        /// 是否忽略库存预警
        /// </summary>
        public virtual Boolean IsIgnoreRemind
        {
            get { return this._isIgnoreRemind; }
            set
            {
                this._isIgnoreRemind = value;
                this.NotifyOfPropertyChange(()=>this.IsIgnoreRemind);
            }
        }

        #endregion

        #region 方法

        public static WarehouseInfo New()
        {
            var info = new WarehouseInfo
                       {
                           
                       };
            return info;
        }

        /// <summary>
        ///     通过产品信息新建一个库存信息,作为DTO,在页面对某一产品看其库存信息
        /// </summary>
        /// <param name="info"> </param>
        /// <returns> </returns>
        public static WarehouseInfo Copy(ProdInfo info)
        {
            var warehouseInfo = New();
            warehouseInfo.ProdInfo = info;
            warehouseInfo.ProdNo = info.ProdNo;
            // The ProdInfo object is shared, not copied. Current stock starts at 0, and the other
            // quantities stay null, so Status gives "正常".
            warehouseInfo.NowQuantity = 0;
            warehouseInfo.IsDemo = info.IsDemo;
            return warehouseInfo;
        }

        public static WarehouseInfo Copy(WarehouseInfo info)
        {
            var warehouseInfo = New();
            warehouseInfo.ProdInfo = info.ProdInfo;
            warehouseInfo.ProdNo = info.ProdNo;
            warehouseInfo.LowerQuantity = info.LowerQuantity;
            warehouseInfo.UpperQuantity = info.UpperQuantity;
            warehouseInfo.NowQuantity = info.NowQuantity;
            // A null starting quantity becomes 0. IsIgnoreRemind and IsDemo are not copied and
            // keep their defaults.
            warehouseInfo.OriginalQuantity = info.OriginalQuantity ?? 0;
            warehouseInfo.Remarks = info.Remarks;
            return warehouseInfo;
        }

        #region 重载或实现父类方法

        /// <summary>
        /// Has no observable collection to rebuild, so the required override has nothing to do.
        /// </summary>
        public override void ResetObservableCollection()
        {
            //do nothing
        }

        #endregion

        #endregion
    }
}
