/*
 * Holds one product row on a contract as a change-notifying model: each field added here raises
 * NotifyOfPropertyChange when set. The two Copy factories build a fresh row from either a
 * catalogue ProdInfo or another contract row, and the two sources fill different fields. A
 * catalogue product supplies its category name and ReferencePrice, while a contract row supplies
 * UnitPrice, IsDiscount and DiscountRate.
 */
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Domain.Modules.Bills
{
    ///<summary>
    /// 合同里的产品
    ///</summary>
    public partial class ProdInfoOfContract : ProdInfoOfBill
    {  
        private string _categoryFullName;

        // 是否折扣
        private bool _isDiscount;

        // 折扣率
        private decimal? _discountRate;

        // 合同有效期
        private string _contractValidity;

        // 原产品基价
        private decimal? _referencePrice;


        /// <summary>
        /// Passes straight through to the base property, so getting and setting behave exactly as
        /// in ProdInfoOfBill.
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
            }
        }

        /// <summary>
        /// As an overriding auto-property it keeps its own backing field, so the base class's
        /// BillNo accessors are not used for this type.
        /// </summary>
        public override string BillNo { get; set; }

        public virtual string CategoryFullName
        {
            get { return _categoryFullName; }
            set
            {
                _categoryFullName = value;
                NotifyOfPropertyChange(() => CategoryFullName);
            }
        }
        
        public virtual bool IsDiscount
        {
            get { return _isDiscount; }
            set
            {
                _isDiscount = value;
                NotifyOfPropertyChange(() => IsDiscount);
            }
        }

        public virtual decimal? DiscountRate
        {
            get { return _discountRate; }
            set
            {
                _discountRate = value;
                NotifyOfPropertyChange(() => DiscountRate);
            }
        }

        public override decimal? UnitPrice
        {
            get
            {
                return base.UnitPrice;
            }
            set
            {
                base.UnitPrice = value;
            }
        }

        public virtual string ContractValidity
        {
            get { return _contractValidity; }
            set
            {
                _contractValidity = value;
                NotifyOfPropertyChange(() => ContractValidity);
            }
        } 

        public virtual decimal? ReferencePrice
        {
            get
            {
                return _referencePrice;
            }
            set
            {
                _referencePrice = value;
                NotifyOfPropertyChange(() => ReferencePrice);
            }
        }

        /// <summary>
        /// Starts from New() and copies the catalogue fields. The category name is read through
        /// info.CategoryInfo, so a product whose CategoryInfo is null throws here. UnitPrice and
        /// the discount settings are not taken from the catalogue.
        /// </summary>
        public static ProdInfoOfContract Copy(ProdInfo info)
        {
            ProdInfoOfContract retInfo = New();
            retInfo.CategoryFullName = info.CategoryInfo.CategoryFullName;
            retInfo.ProdName = info.ProdName;
            retInfo.DescItem = info.DescItem;
            retInfo.Unit = info.Unit;
            retInfo.ReferencePrice = info.ReferencePrice;
            retInfo.ProdNo = info.ProdNo;
            retInfo.ProdCustomNo = info.ProdCustomNo;
            retInfo.IsDemo = info.IsDemo;
            return retInfo;
        }

        /// <summary>
        /// Duplicates a contract row field by field. ReferencePrice, ContractValidity and BillNo
        /// are not carried over, so the copy leaves them at whatever New() gives.
        /// </summary>
        public static ProdInfoOfContract Copy(ProdInfoOfContract info)
        {
            ProdInfoOfContract retInfo = New();
            retInfo.ProdNo = info.ProdNo;
            retInfo.ProdCustomNo = info.ProdCustomNo;
            retInfo.CategoryFullName = info.CategoryFullName;
            retInfo.ProdName = info.ProdName;
            retInfo.DescItem = info.DescItem;
            retInfo.Unit = info.Unit;
            retInfo.IsDiscount = info.IsDiscount;
            retInfo.UnitPrice = info.UnitPrice;
            retInfo.DiscountRate = info.DiscountRate;
            retInfo.IsDemo = info.IsDemo;
            return retInfo;
        }
    }
}
