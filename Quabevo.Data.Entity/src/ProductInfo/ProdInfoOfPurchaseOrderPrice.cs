/*
 * Holds purchase price figures for one product number: the highest, lowest and latest price and
 * the date of the latest, on a StatusEntity base. Every setter except PurchaseLatestDateTime's
 * raises a property-change notice for bound views.
 */
using Quabevo.Core.WPF.Infrastructure.Controls;
using System;

namespace Quabevo.Data.Entity.ProductInfo
{
    /// <summary>
    /// 产品采购价格表（用于在采购订单中显示最高价、最低价、最新价格） 
    /// </summary>
    public partial class ProdInfoOfPurchaseOrderPrice : StatusEntity
    {
        /// <summary>
        /// Nothing here checks that the product number is set or unique.
        /// </summary>
        private string _prodno;
        /// <summary>
        /// 产品编号
        /// </summary>
        public string ProdNo
        {
            get { return _prodno; }
            set
            {
                _prodno = value;
                this.NotifyOfPropertyChange(() => ProdNo);
            }
        }

        /// <summary>
        /// Nullable, so null means no figure is known; no check keeps it at or above
        /// PurchaseMinPrice.
        /// </summary>
        private decimal? purchaseMaxPrice;
        /// <summary>
        /// 最高价
        /// </summary>
        public decimal? PurchaseMaxPrice
        {
            get { return purchaseMaxPrice; }
            set
            {
                purchaseMaxPrice = value;
                this.NotifyOfPropertyChange(() => PurchaseMaxPrice);
            }
        }

        private decimal? purchaseMinPrice;
        /// <summary>
        /// 最低价
        /// </summary>
        public decimal? PurchaseMinPrice
        {
            get { return purchaseMinPrice; }
            set
            {
                purchaseMinPrice = value;
                this.NotifyOfPropertyChange(() => PurchaseMinPrice);
            }
        }

        /// <summary>
        /// Held independently of the maximum and minimum, so nothing here keeps it within that
        /// range.
        /// </summary>
        private decimal? purchaseLatestPrice;
        /// <summary>
        /// 最新价
        /// </summary>
        public decimal? PurchaseLatestPrice
        {
            get { return purchaseLatestPrice; }
            set
            {
                purchaseLatestPrice = value;
                this.NotifyOfPropertyChange(() => PurchaseLatestPrice);
            }
        }

        private DateTime? purchaseLatestDateTime;
        /// <summary>
        /// 最新价日期
        /// </summary>
        public DateTime? PurchaseLatestDateTime
        {
            get { return purchaseLatestDateTime; }
            // No change notice is raised here, so a bound view showing the date does not update
            // when only this value changes after binding.
            set { purchaseLatestDateTime = value; }
        }
    }
}
