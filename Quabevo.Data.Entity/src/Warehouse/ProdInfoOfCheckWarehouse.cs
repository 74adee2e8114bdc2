/*
 * Represents one product line of a stock check: the quantity the system records and the quantity
 * counted. From these it computes the gain or loss and a result that keeps only the sign. The
 * setters of both quantities also announce the two computed properties, so bound views refresh
 * them. The two Copy overloads differ in where the system quantity comes from.
 */
using System;
using System.Linq.Expressions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public class ProdInfoOfCheckWarehouse : ProdInfoOfBill
    {

        #region 属性变更通知

        private decimal? _systemQuantity;
        private decimal? _actualQuantity;
        private decimal? _profitLossQuantity;
        private int? _checkResult;

        [JsonProperty("checkNo")]
        public override string FK_BILL_NO
        {
            get { return _fk_bill_no; }
            set
            {
                _fk_bill_no = value;
                this.NotifyOfPropertyChange(() => FK_BILL_NO);
            }
        }

        [JsonProperty("prodNo")]
        public override string UsingProdNo
        {
            get { return _prodNo; }
            set
            {
                _prodNo = value;
                this.NotifyOfPropertyChange(() => UsingProdNo);
                // IsNew is announced too, so views bound to it re-read it when the product number
                // changes.
                this.NotifyOfPropertyChange(() => IsNew);
            }
        }

        [JsonProperty("systemNum")]
        public decimal? SystemQuantity
        {
            get { return _systemQuantity; }
            set
            {
                _systemQuantity = value;
                this.NotifyOfPropertyChange(() => SystemQuantity);
                this.NotifyOfPropertyChange(() => ProfitLossQuantity);
                this.NotifyOfPropertyChange(() => CheckResult);
            }
        }

        [JsonProperty("actualNum")]
        public decimal? ActualQuantity
        {
            get { return _actualQuantity; }
            set
            {
                _actualQuantity = value;
                this.NotifyOfPropertyChange(() => ActualQuantity);
                this.NotifyOfPropertyChange(() => ProfitLossQuantity);
                this.NotifyOfPropertyChange(() => CheckResult);
            }
        }

        public decimal? ProfitLossQuantity
        {
            get
            {
                // Example: system 10 and actual 8 give -2; if either is null, the result is null.
                if (ActualQuantity.HasValue && SystemQuantity.HasValue)
                {
                    return ActualQuantity.GetValueOrDefault() - SystemQuantity.GetValueOrDefault();
                }
                return null;
            }
        }

        public int? CheckResult
        {
            get
            {
                // Math.Sign gives 1 for a gain, -1 for a loss and 0 when the count matches; -2
                // gives -1.
                if (ProfitLossQuantity.HasValue)
                    return Math.Sign(ProfitLossQuantity.Value);
                return null;
            }
        }
        #endregion

        public override string ToString()
        {
            return ProdName;
        }

        #region 方法

        public static ProdInfoOfCheckWarehouse Copy(ProdInfo info)
        {
            var newInfo = Copy<ProdInfoOfCheckWarehouse>(info);
            // A product with no current stock starts with a system quantity of 0.
            newInfo.SystemQuantity = info.NowQuantity.GetValueOrDefault();
            return newInfo;
        }

        public static ProdInfoOfCheckWarehouse Copy(ProdInfoOfCheckWarehouse info)
        {
            var newInfo = Copy<ProdInfoOfCheckWarehouse, ProdInfoOfCheckWarehouse>(info);
            // Here the source's system quantity is kept as it is, null included.
            newInfo.SystemQuantity = info.SystemQuantity;
            return newInfo;
        }

        #endregion
    }
}
