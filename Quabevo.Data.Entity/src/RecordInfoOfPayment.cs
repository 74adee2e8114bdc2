/*
 * Holds one payment record as a bindable entity. Each setter stores its field and raises a change
 * notification, and the Amount, CurrentAmount and PaymentAmount setters also raise one for
 * DiffrenceAmount. DiffrenceAmount is computed on every read, has no setter and has no mapped
 * column. Copy clones a record's number, amounts, remarks and demo flag, and
 * CustomRecordInfoOfPaymentMapper binds the stored properties to BILL_RECORD_INFO_OF_PAYMENTRECORD
 * for DapperExtensions.
 */
using System;
using System.Linq.Expressions;
using Quabevo.Data.Entity;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using Quabevo.Core.Common;

using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 付款记录信息
    /// </summary>
    public class RecordInfoOfPayment : NotifyEntity
    {
        private Decimal? _amount;
        private String _billno;
        private Decimal? _currentamount;
        private String _custombillno;
        private String _fk_bill_no;
        private Decimal? _paymentamount;
        private String _remarks;
        public String BillNo
        {
            get
            {
                return this._billno;
            }
            set
            {
                this._billno = value;
                this.NotifyOfPropertyChange(() => this.BillNo);
            }
        }
        public Decimal? Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
                this.NotifyOfPropertyChange(() => this.Amount);
                // DiffrenceAmount has no setter that could notify for itself, so raising it here
                // refreshes any view bound to it whenever Amount changes.
                this.NotifyOfPropertyChange(() => this.DiffrenceAmount);
            }
        }

        /// <summary>
        /// 手动管理当前 付款金额，因为付款记录默认是一次生成一条，后期可以关联其它单据
        /// </summary>
        public Decimal? CurrentAmount
        {
            get
            {
                return this._currentamount;
            }
            set
            {
                this._currentamount = value;
                this.NotifyOfPropertyChange(() => this.CurrentAmount);
                // A CurrentAmount larger than Amount gives a negative difference: 800 against 500
                // yields -300.
                this.NotifyOfPropertyChange(() => this.DiffrenceAmount);
            }
        }

        /// <summary>
        /// 需要付款金额
        /// </summary>
        public Decimal? PaymentAmount
        {
            get
            {
                return this._paymentamount;
            }
            set
            {
                this._paymentamount = value;
                this.NotifyOfPropertyChange(() => this.PaymentAmount);
                this.NotifyOfPropertyChange(() => this.DiffrenceAmount);
            }
        }
        public String Remarks
        {
            get
            {
                return this._remarks;
            }
            set
            {
                this._remarks = value;
                this.NotifyOfPropertyChange(() => this.Remarks);
            }
        }

        /// <summary>
        /// 付款单的主键
        /// </summary>
        public String FK_BILL_NO
        {
            get
            {
                return this._fk_bill_no;
            }
            set
            {
                this._fk_bill_no = value;
                this.NotifyOfPropertyChange(() => this.FK_BILL_NO);
            }
        }

        /// <summary>
        /// Neither Copy nor any other code here sets CustomBillNo, yet it is mapped to its own
        /// column, so it is filled only by the caller or by loading from the table.
        /// </summary>
        public string CustomBillNo
        {
            get { return _custombillno; }
            set
            {
                _custombillno = value;
                NotifyOfPropertyChange(() => CustomBillNo);
            }
        }
        /// <summary>
        /// 差额金
        /// </summary>
        public virtual double? DiffrenceAmount
        {
            get
            {
                // Null when either Amount or CurrentAmount is null; otherwise the decimal
                // difference converted to double. For example, Amount 1000.00 and CurrentAmount
                // 350.50 give 649.5. Amount is notified as changing this value.
                return (double?)((Amount != null && CurrentAmount != null)
                    ? Amount - CurrentAmount
                    : null);
            }
        }

        /// <summary>
        /// 重置绑定集合
        /// 保证单据保存的时候，UI中绑定的集合，能够放到单据子项中
        /// </summary>
        public override void ResetObservableCollection()
        {
            // 如果UI需要绑定集合，在继承类中添加新的属性集合
        }
        /// <summary>
        /// 复制用于付款的信息
        /// </summary>
        /// <param name="recordInfo"></param>
        /// <returns></returns>
        public static RecordInfoOfPayment Copy(RecordInfoOfPayment recordInfo)
        {
            // Copies BillNo, Amount, CurrentAmount, PaymentAmount, Remarks and IsDemo. FK_BILL_NO
            // and CustomBillNo stay null, so the new record is tied to no payment bill until the
            // caller sets them. A null argument throws NullReferenceException on the first read.
            var newRecordInfo = new RecordInfoOfPayment
            {
                BillNo=recordInfo.BillNo,
                Amount=recordInfo.Amount,
                CurrentAmount=recordInfo.CurrentAmount,
                PaymentAmount=recordInfo.PaymentAmount,
                Remarks=recordInfo.Remarks,
                IsDemo=recordInfo.IsDemo,
            };
            return newRecordInfo;
        }
    }

    #region 实体的映射关系
    public class CustomRecordInfoOfPaymentMapper : ClassMapper<RecordInfoOfPayment>
    {
        public CustomRecordInfoOfPaymentMapper()
        {
            Table("BILL_RECORD_INFO_OF_PAYMENTRECORD");
            // Id is the identity key, so DapperExtensions leaves it to the database on insert.
            // Each other listed property maps to the column of the same name.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.CurrentAmount).Column("CurrentAmount");
            Map(f => f.PaymentAmount).Column("PaymentAmount");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.IsDemo).Column("IsDemo");
            Map(f => f.CustomBillNo).Column("CustomBillNo");
        }
    }
    #endregion
}
