/*
 * Holds a supplier contract bill: its delivery and payment terms, a validity window and the
 * contract's products. Every setter stores the value and then raises a change notification for
 * that property, so bound views refresh. IsValid is not stored; it is recomputed from the two
 * dates on each read. ProdInfos and ProdNos are separate lists that are assigned independently,
 * and nothing here keeps one in step with the other.
 */
using System;
using System.Collections.Generic;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// Supplier contract with a validity period; ProdNos lists the numbers of its products.
    /// </summary>
    public class ContractInfo : BillInfo
    {
        private string _customNo;
        private string _deliveryMode;
        private string _paymentMode;
        private string _paymentConvention;
        /// <summary>
        /// Start of the validity window. IsValid compares today's midnight against it, so a start
        /// value that carries a time of day, say 09:00 today, makes the contract invalid until the
        /// next day.
        /// </summary>
        private DateTime? _contractStartDate;
        /// <summary>
        /// Inclusive end of the window. Because today is taken at midnight, an end value on today's
        /// date still counts as valid whatever its time part.
        /// </summary>
        private DateTime? _contractEndDate;
        /// <summary>
        /// May be null until assigned. Replacing the list raises one notification, but adding items
        /// to the list raises none from this class.
        /// </summary>
        private IList<ProdInfoOfContract> _prodInfos;
        /// <summary>
        /// Holds product numbers only and is kept apart from ProdInfos.
        /// </summary>
        private IList<string> _prodNos;

        /// <summary>
        /// 客户编号（采购编号）
        /// </summary>
        public virtual string CustomNo
        {
            get { return _customNo; }
            set
            {
                _customNo = value;
                // Raised after the field is written, so a listener that reads CustomNo sees the
                // new value; every setter below keeps the same order.
                NotifyOfPropertyChange(() => CustomNo);
            }
        }

        /// <summary>
        /// 交货方式
        /// </summary>
        public virtual string DeliveryMode
        {
            get { return _deliveryMode; }
            set
            {
                _deliveryMode = value;
                NotifyOfPropertyChange(() => DeliveryMode);
            }
        }

        /// <summary>
        /// 付款方式
        /// </summary>
        public virtual string PaymentMode
        {
            get { return _paymentMode; }
            set
            {
                _paymentMode = value;
                NotifyOfPropertyChange(() => PaymentMode);
            }
        }

        /// <summary>
        /// 付款约定
        /// </summary>
        public virtual string PaymentConvention
        {
            get { return _paymentConvention; }
            set
            {
                _paymentConvention = value;
                NotifyOfPropertyChange(() => PaymentConvention);
            }
        }

        /// <summary>
        /// 合同起始日期
        /// </summary>
        public virtual DateTime? ContractStartDate
        {
            get { return _contractStartDate; }
            set
            {
                _contractStartDate = value;
                NotifyOfPropertyChange(() => ContractStartDate);
            }
        }

        /// <summary>
        /// 合同截止日期
        /// </summary>
        public virtual DateTime? ContractEndDate
        {
            get { return _contractEndDate; }
            set
            {
                _contractEndDate = value;
                NotifyOfPropertyChange(() => ContractEndDate);
            }
        }

        /// <summary>
        /// 当前合同是否在有效期内
        /// </summary>
        public virtual bool IsValid
        {
            // Compares against today's date; a contract without both dates is never valid.
            get { return DateTime.Now.Date >= ContractStartDate && DateTime.Now.Date <= ContractEndDate; }
        }

        /// <summary>
        /// 合同产品
        /// </summary>
        public virtual IList<ProdInfoOfContract> ProdInfos
        {
            get { return _prodInfos; }
            set
            {
                _prodInfos = value;
                NotifyOfPropertyChange(() => ProdInfos);
            }
        }

        /// <summary>
        /// 合同产品编号
        /// </summary>
        public virtual IList<string> ProdNos
        {
            get { return _prodNos; }
            set
            {
                _prodNos = value;
                NotifyOfPropertyChange(() => ProdNos);
            }
        }
    }
}
