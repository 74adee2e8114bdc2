/*
 * Holds one invoice record attached to a payment as a bindable entity. Every property setter
 * stores its backing field and then calls NotifyOfPropertyChange, so bound views see each edit.
 * Two static Copy methods build a fresh instance from either another payment invoice or an
 * InvoiceBillInfo, carrying over the fields the two types share. CustomInvoiceInfoOfPaymentMapper
 * binds this entity, including the inherited Id, IsDeleted, AddedTime, UpdatedTime and IsDemo
 * values, to the BILL_INVOICE_INFO_OF_PAYMENTRECORD table for DapperExtensions.
 */
using System;
using System.Linq.Expressions;
using Quabevo.Data.Entity;
using Quabevo.Core.Common;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 发票信息
    /// </summary>
    public class InvoiceInfoOfPayment : NotifyEntity
    {
        private Decimal? _amount;
        private String _billno;
        private String _fk_bill_no;
        private String _invoiceno;
        private String _invoicetype;
        /// <summary>
        /// Unlike ReceiveDate this is not nullable, and neither Copy method sets MakeOutDate, so a
        /// copied invoice holds DateTime.MinValue here until the caller assigns a real date.
        /// </summary>
        private DateTime _makeoutdate;
        private DateTime? _receivedate;
        private String _remarks;
        private Int32? _taxrate;
        public String InvoiceNo
        {
            get
            {
                return this._invoiceno;
            }
            set
            {
                this._invoiceno = value;
                // The property is named through a lambda rather than a string literal, so renaming
                // the property with refactoring tools also updates the notification; each setter
                // below follows the same pattern.
                this.NotifyOfPropertyChange(() => this.InvoiceNo);
            }
        }
        public DateTime MakeOutDate
        {
            get
            {
                return this._makeoutdate;
            }
            set
            {
                this._makeoutdate = value;
                this.NotifyOfPropertyChange(() => this.MakeOutDate);
            }
        }
        public DateTime? ReceiveDate
        {
            get
            {
                return this._receivedate;
            }
            set
            {
                this._receivedate = value;
                this.NotifyOfPropertyChange(() => this.ReceiveDate);
            }
        }
        /// <summary>
        /// 普票还是专票
        /// </summary>
        public String InvoiceType
        {
            get
            {
                return this._invoicetype;
            }
            set
            {
                this._invoicetype = value;
                this.NotifyOfPropertyChange(() => this.InvoiceType);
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
            }
        }
        public Int32? TaxRate
        {
            get
            {
                return this._taxrate;
            }
            set
            {
                this._taxrate = value;
                this.NotifyOfPropertyChange(() => this.TaxRate);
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
        /// Neither Copy method assigns FK_BILL_NO, so a copied invoice belongs to no bill until the
        /// caller sets it.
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
        /// 发票的单号
        /// </summary>
        public string BillNo
        {
            get { return _billno; }
            set { _billno = value; NotifyOfPropertyChange(() => BillNo); }
        }

        /// <summary>
        /// 重置绑定集合
        /// 保证单据保存的时候，UI中绑定的集合，能够存单据的集合全
        /// </summary>
        public override void ResetObservableCollection()
        {
            // 如果UI需要绑定集合，在继承类中添加新的属性集合
        }

        /// <summary>
        /// 复制一份
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public static InvoiceInfoOfPayment Copy(InvoiceInfoOfPayment invoice)
        {
            // Copies BillNo, InvoiceNo, Amount, Remarks, InvoiceType, TaxRate and IsDemo from the
            // source, but resets ReceiveDate to null and leaves MakeOutDate and FK_BILL_NO at
            // their defaults. A null argument throws NullReferenceException on the first property
            // read.
            return new InvoiceInfoOfPayment
            {
                BillNo =invoice.BillNo,
                InvoiceNo = invoice.InvoiceNo,
                Amount = invoice.Amount,
                Remarks = invoice.Remarks,
                ReceiveDate = null,
                InvoiceType = invoice.InvoiceType,
                TaxRate = invoice.TaxRate,
                IsDemo = invoice.IsDemo
            };
        }
        /// <summary>
        /// 从与采购发票中复制一份发票信息
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public static InvoiceInfoOfPayment Copy(InvoiceBillInfo invoice)
        {
            // Has the same shape as the overload above, except that ReceiveDate is taken from the
            // InvoiceBillInfo instead of being cleared, so the copy keeps the source's received
            // date.
            return new InvoiceInfoOfPayment
            {
                BillNo =invoice.BillNo,
                InvoiceNo = invoice.InvoiceNo,
                Amount = invoice.Amount,
                Remarks = invoice.Remarks,
                ReceiveDate = invoice.ReceiveDate,
                InvoiceType = invoice.InvoiceType,
                TaxRate = invoice.TaxRate,
                IsDemo = invoice.IsDemo
            };
        }
    }

    #region 实体的映射关系
    public class CustomInvoiceInfoOfPaymentMapper : ClassMapper<InvoiceInfoOfPayment>
    {
        public CustomInvoiceInfoOfPaymentMapper()
        {
            Table("BILL_INVOICE_INFO_OF_PAYMENTRECORD");
            // Id is the identity key, so DapperExtensions leaves its value to the database on
            // insert. Every other property listed here maps to the column of the same name.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.InvoiceNo).Column("InvoiceNo");
            Map(f => f.MakeOutDate).Column("MakeOutDate");
            Map(f => f.ReceiveDate).Column("ReceiveDate");
            Map(f => f.InvoiceType).Column("InvoiceType");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.TaxRate).Column("TaxRate");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.IsDemo).Column("IsDemo");
        }
    }
    #endregion
}
