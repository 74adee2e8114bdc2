/*
 * A lightweight bill record for binding and JSON exchange, holding the bill number, numeric bill
 * type, display number, parent number and login name, with setters that call
 * NotifyOfPropertyChange. Two read-only values are worked out on each read: BillName from
 * BillType, and CustomBillNo from BillNo and BillNoCustomPart. Several members are virtual so that
 * specific bill classes can replace them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class LightBillInfo : NotifyEntity
    {
        protected string _billNo;
        private decimal _billtype;
        private string _pbillNo;
        private string _billCustomNo;
        private string _quabevoLoginName;

        [JsonProperty("billNo")]
        public virtual string BillNo
        {
            get
            {
                return _billNo;
            }
            set
            {
                _billNo = value;
                NotifyOfPropertyChange(() => BillNo);
            }
        }

        /// <summary>
        /// Matches BillType against fixed values. 7.5 sits between 7 and 8, and any other value,
        /// such as 0 or 11, gives an empty string. Only type 4 goes through LanguageReader, on
        /// every read. The BillType setter announces only BillType, so a binding to BillName is not
        /// refreshed by it.
        /// </summary>
        public string BillName
        {
            get
            {
                if (this.BillType == 1m)
                    return "请购单";
                if (this.BillType == 2m)
                    return "询价单";
                if (this.BillType == 3m)
                    return "报价单";
                if (this.BillType == 4m)
                    return Core.WPF.Common.LanguageEx.LanguageReader.GetValue("PurchaseOrderBill");
                if (this.BillType == 5m)
                    return "收货单";
                if (this.BillType == 6m)
                    return "付款记录";
                if (this.BillType == 7m)
                    return "退货单";
                if (this.BillType == 8m)
                    return "入库单";
                if (this.BillType == 9m)
                    return "出库单";
                if (this.BillType == 7.5m)
                    return "盘点单";
                if (this.BillType == 10m)
                    return "销售订单";
                return string.Empty;
            }
        }
        public virtual decimal BillType
        {
            get
            {
                return _billtype;
            }
            set
            {
                _billtype = value;
                NotifyOfPropertyChange(() => BillType);
            }
        }

        /// <summary>
        /// Stored and sent as its own value; it is separate from the computed CustomBillNo.
        /// </summary>
        [JsonProperty("displayBillNo")]
        public string BillCustomNo
        {
            get
            {
                return _billCustomNo;
            }
            set
            {
                _billCustomNo = value;
                NotifyOfPropertyChange(() => BillCustomNo);
            }
        }

        private string _billNoCustomPart;
        /// <summary>
        /// 单据编号的自定义前缀
        /// </summary>
        public string BillNoCustomPart
        {
            get { return _billNoCustomPart; }
            set
            {
                _billNoCustomPart = value;
                NotifyOfPropertyChange(() => BillNoCustomPart);
            }
        }

        /// <summary>
        /// 显示的单据编号：有自定义前缀时替换BillNo第一个"-"前的前缀（如CG + "-20240101-0001"），否则即BillNo
        /// </summary>
        public virtual string CustomBillNo
        {
            get
            {
                // Falls back to BillNo when either part is empty or BillNo has no '-'. Otherwise
                // Substring keeps the dash and everything after it: BillNo "A-7-2" with prefix "X"
                // gives "X-7-2", so only the text before the first dash is replaced.
                if (string.IsNullOrEmpty(BillNoCustomPart) || string.IsNullOrEmpty(BillNo) || BillNo.IndexOf('-') < 0)
                {
                    return BillNo;
                }
                return BillNoCustomPart + BillNo.Substring(BillNo.IndexOf('-'));
            }
        }

        public string pBillNO
        {
            get { return _pbillNo; }
            set 
            { 
                _pbillNo = value;
                NotifyOfPropertyChange(() => pBillNO);
            }
        }

        /// <summary>
        /// 下属单；简要单据本身没有，由各单据给出
        /// </summary>
        public virtual List<LightBillInfo> SubordinateInfos
        {
            // Builds a new empty list on every read, so items added to the returned list are not
            // kept.
            get { return new List<LightBillInfo>(); }
        }

        /// <summary>
        /// These identifier and flag auto-properties send no change notification, unlike the
        /// properties above.
        /// </summary>
        public virtual long QuabevoUserId { set; get; }

        public virtual long QuabevoMemberId { set; get; }

        public virtual long QuabevoBillId { set; get; }

        public virtual bool IsQuabevoDeleted { set; get; }

        public virtual string QuabevoLoginName
        {
            get
            {
                return _quabevoLoginName;
            }
            set
            {
                _quabevoLoginName = value;
                NotifyOfPropertyChange(() => QuabevoLoginName);
            }
        }

        /// <summary>
        /// Nothing is reset at this level; derived bills can override this again.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
