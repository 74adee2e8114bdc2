/*
 * Holds one product's stock record: current, upper-limit, lower-limit and initial quantities,
 * remarks, and a flag for ignoring reminders, plus product fields used only for display. Status
 * turns the current quantity and the limits into localized text through LanguageReader.
 * WarningFlag compares that text with the localized normal text. New and the two Copy overloads
 * build records from a product or from another record, and WarehouseInfoMapper stores the
 * persistent fields.
 */
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure;

namespace Quabevo.Data.Entity.Warehouse
{
    public class WarehouseInfo : NotifyEntity
    {
        #region 属性变更通知

        private string _FK_PROD_NO;
        private decimal? _upperQuantity;
        private decimal? _lowerQuantity;
        private decimal? _nowQuantity;

        /// <summary>
        /// The product number; ProdNo is an alias over this same field.
        /// </summary>
        public virtual string FK_PROD_NO
        {
            get { return _FK_PROD_NO; }
            set
            {
                _FK_PROD_NO = value;
                this.NotifyOfPropertyChange(() => FK_PROD_NO);
            }
        }

        public virtual decimal? UpperQuantity
        {
            get { return _upperQuantity; }
            set
            {
                _upperQuantity = value;
                this.NotifyOfPropertyChange(() => UpperQuantity);
            }
        }

        public virtual decimal? LowerQuantity
        {
            get { return _lowerQuantity; }
            set
            {
                _lowerQuantity = value;
                this.NotifyOfPropertyChange(() => LowerQuantity);
            }
        }

        public virtual decimal? NowQuantity
        {
            get { return _nowQuantity; }
            set
            {
                _nowQuantity = value;
                this.NotifyOfPropertyChange(() => NowQuantity);
            }
        }

        /// <summary>
        /// Checks run in order, and any comparison with a null operand is false, so a null current
        /// quantity always ends as Normal.
        /// </summary>
        public virtual string Status
        {
            get
            {
                // Negative stock wins over the lower limit: -1 with a lower limit of 5 gives
                // NegativeStock.
                if (NowQuantity < 0 && NowQuantity != null)
                {
                    return LanguageReader.GetValue("NegativeStock");
                }

                // A missing lower limit makes LowerQuantity <= NowQuantity false, so a record with
                // only an upper limit falls through to the checks below and, if it is within that
                // limit, to the final Normal.
                if ((NowQuantity == null || LowerQuantity <= NowQuantity) && (UpperQuantity == null || NowQuantity <= UpperQuantity))
                {
                    return LanguageReader.GetValue("Normal");
                }

                // Example: an upper limit of 10 and a current quantity of 12 give
                // OverWarehouseLimit.
                if (UpperQuantity != null && NowQuantity > UpperQuantity)
                {
                    return LanguageReader.GetValue("OverWarehouseLimit");
                }

                // Example: a lower limit of 5 and a current quantity of 3 give
                // LowerWarehouseLimit.
                if (LowerQuantity != null && NowQuantity < LowerQuantity)
                {
                    return LanguageReader.GetValue("LowerWarehouseLimit");
                }

                return LanguageReader.GetValue("Normal");
            }
        }

        /// <summary>
        /// 货品编号: another name for FK_PROD_NO (the column ProdNo follows FK_PROD_NO by trigger)
        /// </summary>
        public virtual string ProdNo
        {
            // Reads and writes go to FK_PROD_NO, so setting ProdNo raises the change for
            // FK_PROD_NO only.
            get { return FK_PROD_NO; }
            set { FK_PROD_NO = value; }
        }

        private decimal? _originalQuantity;
        /// <summary>
        /// 期初数量
        /// </summary>
        public virtual decimal? OriginalQuantity
        {
            get { return _originalQuantity; }
            set
            {
                _originalQuantity = value;
                this.NotifyOfPropertyChange(() => OriginalQuantity);
            }
        }

        private string _remarks;
        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Remarks
        {
            get { return _remarks; }
            set
            {
                _remarks = value;
                this.NotifyOfPropertyChange(() => Remarks);
            }
        }

        private bool _isIgnoreRemind;
        /// <summary>
        /// 是否忽略提醒信息
        /// </summary>
        public virtual bool IsIgnoreRemind
        {
            get { return _isIgnoreRemind; }
            set
            {
                _isIgnoreRemind = value;
                this.NotifyOfPropertyChange(() => IsIgnoreRemind);
            }
        }

        private ProdInfo _prodInfo;
        /// <summary>
        /// 货品（显示用，不保存）
        /// </summary>
        public virtual ProdInfo ProdInfo
        {
            get { return _prodInfo; }
            set
            {
                _prodInfo = value;
                this.NotifyOfPropertyChange(() => ProdInfo);
            }
        }

        private string _prodCustomNo;
        /// <summary>
        /// 货品自定义编号（显示用）
        /// </summary>
        public virtual string ProdCustomNo
        {
            get { return _prodCustomNo; }
            set
            {
                _prodCustomNo = value;
                this.NotifyOfPropertyChange(() => ProdCustomNo);
            }
        }

        private string _prodName;
        /// <summary>
        /// 货品名称（显示用）
        /// </summary>
        public virtual string ProdName
        {
            get { return _prodName; }
            set
            {
                _prodName = value;
                this.NotifyOfPropertyChange(() => ProdName);
            }
        }

        private string _descItem;
        /// <summary>
        /// 规格型号（显示用）
        /// </summary>
        public virtual string DescItem
        {
            get { return _descItem; }
            set
            {
                _descItem = value;
                this.NotifyOfPropertyChange(() => DescItem);
            }
        }

        private string _unit;
        /// <summary>
        /// 单位（显示用）
        /// </summary>
        public virtual string Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                this.NotifyOfPropertyChange(() => Unit);
            }
        }

        private string _categoryFullName;
        /// <summary>
        /// 分类名称（显示用）
        /// </summary>
        public virtual string CategoryFullName
        {
            get { return _categoryFullName; }
            set
            {
                _categoryFullName = value;
                this.NotifyOfPropertyChange(() => CategoryFullName);
            }
        }

        //显示预警图标
        public virtual bool WarningFlag
        {
            get
            {
                // Relies on Status returning exactly the normal text, so any other status,
                // negative stock included, sets the flag.
                return Status != LanguageReader.GetValue("Normal");
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 新建一个信息
        /// </summary>
        /// <returns></returns>
        public static WarehouseInfo New()
        {
            // Returns an instance with every quantity null and no product number.
            var info = new WarehouseInfo();
            return info;
        }

        public static WarehouseInfo Copy(ProdInfo info)
        {
            var newInfo = New();

            // Only the product number, current stock, demo flag and both limits come from the
            // product; the initial quantity, remarks and display fields stay unset.
            newInfo.FK_PROD_NO = info.UsingProdNo;
            newInfo.NowQuantity = info.NowQuantity;
            newInfo.IsDemo = info.IsDemo;
            newInfo.UpperQuantity = info.UpperQuantity;
            newInfo.LowerQuantity = info.LowerQuantity;

            return newInfo;
        }

        public static WarehouseInfo Copy(WarehouseInfo info)
        {
            var newInfo = New();
            // The ignore-remind flag and the display texts are not carried over, so they start at
            // false and null.
            newInfo.ProdInfo = info.ProdInfo;
            // ProdNo reads and writes FK_PROD_NO, so the product number is copied even though the
            // alias is used.
            newInfo.ProdNo = info.ProdNo;
            newInfo.LowerQuantity = info.LowerQuantity;
            newInfo.UpperQuantity = info.UpperQuantity;
            newInfo.NowQuantity = info.NowQuantity;
            // A missing initial stock becomes 0 in the copy.
            newInfo.OriginalQuantity = info.OriginalQuantity ?? 0;
            newInfo.Remarks = info.Remarks;
            return newInfo;
        }

        /// <summary>
        /// 重新生成每个ObservableCollection实例
        /// </summary>
        public override void ResetObservableCollection()
        {

        }

        #endregion
    }
}
