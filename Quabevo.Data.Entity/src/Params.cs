/*
 * Holds RankParam, which fixes ParamOrder to 11 in the same way as the kinds in
 * CommonParamKinds.cs. It also holds the invoice record entity BillRecordInfoOfInvoice and its
 * DapperExtensions mapper. Each invoice setter stores its value and raises a change notification.
 * Records are created empty through New, duplicated through Copy, or seeded from a purchase order;
 * the mapper binds every field, including FK_BILL_NO, to BILL_RECORD_INFO_OF_INVOICE.
 */
using System;
using System.Linq;
using DapperExtensions.Mapper;


namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 单据排序实体
    /// </summary>
    public class RankParam : CommonParam
    {
        /// <summary>
        /// The setter discards any value, so ParamOrder reads 11 even after an assignment.
        /// </summary>
        public override int ParamOrder
        {
            get
            {
                return 11;
            }
            set
            {
            }
        }
        public static RankParam New()
        {
            return new RankParam();
        }
    }
    /// <summary>
    /// 发票实体
    /// </summary>
    public class BillRecordInfoOfInvoice : NotifyEntity
    {
        #region 字段
        private string _billno;
        /// <summary>
        /// CurrentAmount is a non-nullable decimal and reads 0 when unset, whereas PaymentAmount
        /// and DiffrenceAmount can be null to mean no value.
        /// </summary>
        private decimal _currentamount;
        private string _custombillno;
        private decimal? _diffrenceamount;
        private string _fk_bill_no;
        private decimal? _paymentamount;
        private string _prodabstract;
        private string _remarks;

        #endregion

        #region 属性


        public string CustomBillNo
        {
            get { return _custombillno; }
            set
            {
                _custombillno = value;
                this.NotifyOfPropertyChange(() => CustomBillNo);
            }
        }
        public string BillNo
        {
            get { return _billno; }
            set
            {
                _billno = value;
                this.NotifyOfPropertyChange(() => BillNo);
            }
        }
        public string ProdAbstract
        {
            get { return _prodabstract; }
            set
            {
                _prodabstract = value;
                this.NotifyOfPropertyChange(() => ProdAbstract);
            }
        }
        public decimal CurrentAmount
        {
            get { return _currentamount; }
            set
            {
                _currentamount = value;
                this.NotifyOfPropertyChange(() => CurrentAmount);
            }
        }

        public decimal? PaymentAmount
        {
            get { return _paymentamount; }
            set
            {
                _paymentamount = value;
                this.NotifyOfPropertyChange(() => PaymentAmount);
            }
        }
        public decimal? DiffrenceAmount
        {
            get { return _diffrenceamount; }
            set
            {
                _diffrenceamount = value;
                this.NotifyOfPropertyChange(() => DiffrenceAmount);
            }
        }
        public string Remarks
        {
            get { return _remarks; }
            set
            {
                _remarks = value;
                this.NotifyOfPropertyChange(() => Remarks);
            }
        }

        /// <summary>
        /// Links the record to its owning bill. Neither Copy overload sets it, so copied or seeded
        /// records start with a null FK_BILL_NO.
        /// </summary>
        public string FK_BILL_NO
        {
            get { return _fk_bill_no; }
            set {
                _fk_bill_no = value;
                this.NotifyOfPropertyChange(() => FK_BILL_NO);
            }
        }
        #endregion

        #region 静态方法

        public static BillRecordInfoOfInvoice New()
        {
            // The explicit 0 matches the decimal default, so the new record's amounts are 0, null
            // and null.
            return new BillRecordInfoOfInvoice
            {
                CurrentAmount=0
            };
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static BillRecordInfoOfInvoice Copy(BillRecordInfoOfInvoice info)
        {
            // Copies the displayed fields and IsDemo. Id, FK_BILL_NO, IsDeleted and the timestamps
            // keep their defaults on the new record.
            return new BillRecordInfoOfInvoice
            {
                 BillNo = info.BillNo,
                 CustomBillNo=info.CustomBillNo,
                 ProdAbstract=info.ProdAbstract,
                 CurrentAmount=info.CurrentAmount,
                 PaymentAmount=info.PaymentAmount,
                 DiffrenceAmount=info.DiffrenceAmount,
                 Remarks=info.Remarks,
                 IsDemo=info.IsDemo
            };
        }

        /// <summary>
        /// 通过采购信息进行复制
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static BillRecordInfoOfInvoice Copy(PurchaseOrderBillInfo info)
        {
            // The whole order total starts as the outstanding difference, and CurrentAmount stays
            // 0. Example: first product "Bolt" with 3 lines gives "Bolt等3项". ProdInfos must be
            // non-null; an empty ProdInfos leaves the product name blank.
            return new BillRecordInfoOfInvoice
            {
                BillNo = info.BillNo,
                CustomBillNo = info.CustomBillNo,
                ProdAbstract=string.Format("{0}等{1}项",info.ProdInfos.Select(p => p.ProdName).FirstOrDefault(),info.ProdInfos.Count),
                DiffrenceAmount=info.AggregateAmount,
                IsDemo=info.IsDemo
            };
        }


        /// <summary>
        /// 重置当前实体中的可观察集合
        /// </summary>
        public override void ResetObservableCollection()
        {
        }

        #endregion
    }
    /// <summary>
    /// 发票实体dapper映射类
    /// </summary>
    public class CustomBillRecordInfoOfInvoiceMapper : ClassMapper<BillRecordInfoOfInvoice>
    {
        /// <summary>
        /// Id is an identity key assigned by the database. The inherited IsDemo, IsDeleted and
        /// timestamp properties map to columns of the same name, alongside the invoice fields.
        /// </summary>
        public CustomBillRecordInfoOfInvoiceMapper()
        {
            Table("BILL_RECORD_INFO_OF_INVOICE");
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDemo).Column("IsDemo");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.CustomBillNo).Column("CustomBillNo");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.ProdAbstract).Column("ProdAbstract");
            Map(f => f.CurrentAmount).Column("CurrentAmount");
            Map(f => f.PaymentAmount).Column("PaymentAmount");
            Map(f => f.DiffrenceAmount).Column("DiffrenceAmount");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
        }
    }
}
