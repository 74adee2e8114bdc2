/*
 * Records one product's unit cost on a recorded date, with both the cost and the date nullable.
 * Each setter raises a change notification. UnitCostHistoryMapper stores it, together with Id,
 * IsDeleted, AddedTime and UpdatedTime inherited from the base, in the UnitCostHistory table.
 */
using Quabevo.Core.Infrastructure;
using DapperExtensions.Mapper;
using System;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 单位成本历史
    /// </summary>
    public class UnitCostHistory : NotifyEntity
    {
        private string _prodno;

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProdNo
        {
            get { return _prodno; }
            set { _prodno = value; this.NotifyOfPropertyChange(() => ProdNo); }
        }

        private decimal? _unitCost;

        /// <summary>
        /// 单位成本
        /// </summary>
        public decimal? UnitCost
        {
            get { return _unitCost; }
            set { _unitCost = value; this.NotifyOfPropertyChange(() => UnitCost); }
        }

        /// <summary>
        /// Nullable, so an entry can exist without a date; nothing in this class fills one in.
        /// </summary>
        private DateTime? _recordDate;

        /// <summary>
        /// 记录日期
        /// </summary>
        public DateTime? RecordDate
        {
            get { return _recordDate; }
            set { _recordDate = value; this.NotifyOfPropertyChange(() => RecordDate); }
        }
        
        /// <summary>
        /// 重置集合，在集合发生变化时回调
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
