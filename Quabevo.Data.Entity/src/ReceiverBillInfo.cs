/*
 * Models an acceptance bill for received goods. It holds header fields for the supplier, our side,
 * the delivery place, the invoice and the payment terms, plus attachments and a product list
 * inherited from BillInfoWithProd. Products are edited through UIProdInfos with AddProdInfo, and
 * ResetObservableCollection copies them into ProdInfos before a save. New builds an empty bill
 * dated now. Copy(object) dispatches either to a copy of another acceptance bill or to a copy of a
 * purchase order, and the purchase-order path links back to the order through SuperiorInfo and
 * FK_PURCHASE_ORDER_BILL_NO. SubordinateInfos gathers the returned and warehouse-entry bills
 * recorded under it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Entity.Warehouse;
using DapperExtensions;
using DapperExtensions.Mapper;

using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Collections;
using System.Xml.Serialization;

using Quabevo.Data.Entity;
using Quabevo.Core.Common;

namespace Quabevo.Data.Entity
{  
    #region 单据部分
    /// <summary>
    /// 验收单
    /// </summary>
    public class ReceiverBillInfo : BillInfoWithProd<ProdInfoOfReceiverBillInfo>
    {
        private IList<AttachmentInfoOfBill> _attachmentInfos;
        /// <summary>
        /// 附件
        /// </summary>
        public override IList<AttachmentInfoOfBill> AttachmentInfos
        {
            // New sets this to an empty list, and the copy from another acceptance bill replaces
            // it only when the source list is non-null, so either path leaves a usable list.
            get { return _attachmentInfos; }
            set
            {
                _attachmentInfos = value;
                NotifyOfPropertyChange(() => AttachmentInfos);
            }
        }

        private Int64 _procount;
        private String _receiverprovincecode;
        private String _receiverprovincetext;
        private String _receivercitycode;
        private String _receivercitytext;
        private String _deliveryaddress;
        private Boolean? _isinvoced;
        private String _invoiceno;
        private DateTime? _receiverdate;
        private String _fk_purchase_order_bill_no;
        /// <summary>
        /// Backs FK_PURCHASE_ORDER_BILL_NO_BUK. Neither Copy path writes it, so it stays null
        /// unless a caller sets the property.
        /// </summary>
        private String _fk_purchase_order_bill_noBuk;
        private DateTime? _datestart;
        private DateTime? _dateend;

        #region 后门
        /// <summary>
        /// Backs ProjectNames. Nothing in this class assigns it outside the setter, and the Copy
        /// paths carry over ProjectName rather than this collection, so it stays null until a
        /// caller supplies one.
        /// </summary>
        private ObservableCollection<Project> _projectNames;
        #endregion
        /// <summary>
        /// 收货人所在省份代码
        /// </summary>
        public String ReceiverProvinceCode
        {
            get
            {
                return this._receiverprovincecode;
            }
            set
            {
                this._receiverprovincecode = value;
                this.NotifyOfPropertyChange(() => this.ReceiverProvinceCode);
            }
        }
        /// <summary>
        /// 收货人所在省份文本
        /// </summary>
        public String ReceiverProvinceText
        {
            get
            {
                return this._receiverprovincetext;
            }
            set
            {
                this._receiverprovincetext = value;
                this.NotifyOfPropertyChange(() => this.ReceiverProvinceText);
            }
        }
        /// <summary>
        /// 收货人所在城市代码
        /// </summary>
        public String ReceiverCityCode
        {
            get
            {
                return this._receivercitycode;
            }
            set
            {
                this._receivercitycode = value;
                this.NotifyOfPropertyChange(() => this.ReceiverCityCode);
            }
        }
        /// <summary>
        /// 收货人所在城市文本
        /// </summary>
        public String ReceiverCityText
        {
            get
            {
                return this._receivercitytext;
            }
            set
            {
                this._receivercitytext = value;
                this.NotifyOfPropertyChange(() => this.ReceiverCityText);
            }
        }
        /// <summary>
        /// 收货地点街道地址
        /// </summary>
        public String DeliveryAddress
        {
            get
            {
                return this._deliveryaddress;
            }
            set
            {
                this._deliveryaddress = value;
                this.NotifyOfPropertyChange(() => this.DeliveryAddress);
            }
        }
        /// <summary>
        /// 是否开发票
        /// </summary>
        public Boolean? IsInvoced
        {
            get
            {
                return this._isinvoced;
            }
            set
            {
                this._isinvoced = value;
                this.NotifyOfPropertyChange(() => this.IsInvoced);
            }
        }

        private String _deliverymode;
        /// <summary>
        /// 交货方式
        /// </summary>
        public String DeliveryMode
        {
            get { return _deliverymode; }
            set
            {
                _deliverymode = value;
                NotifyOfPropertyChange(() => DeliveryMode);
            }
        }

        private String _invoicetype;
        /// <summary>
        /// 发票类型
        /// </summary>
        public String InvoiceType
        {
            get { return _invoicetype; }
            set
            {
                _invoicetype = value;
                NotifyOfPropertyChange(() => InvoiceType);
            }
        }

        private String _paymentmode;
        /// <summary>
        /// 付款方式
        /// </summary>
        public String PaymentMode
        {
            get { return _paymentmode; }
            set
            {
                _paymentmode = value;
                NotifyOfPropertyChange(() => PaymentMode);
            }
        }

        private String _paymentconvention;
        /// <summary>
        /// 付款约定
        /// </summary>
        public String PaymentConvention
        {
            get { return _paymentconvention; }
            set
            {
                _paymentconvention = value;
                NotifyOfPropertyChange(() => PaymentConvention);
            }
        }

        private String _suppliercustomno;
        /// <summary>
        /// 供应商自定义编号
        /// </summary>
        public override String SupplierCustomNo
        {
            get { return _suppliercustomno; }
            set
            {
                _suppliercustomno = value;
                NotifyOfPropertyChange(() => SupplierCustomNo);
            }
        }
        /// <summary>
        /// 发票号码
        /// </summary>
        public String InvoiceNo
        {
            get
            {
                return this._invoiceno;
            }
            set
            {
                this._invoiceno = value;
                this.NotifyOfPropertyChange(() => this.InvoiceNo);
            }
        }
        /// <summary>
        /// 验收日期
        /// </summary>
        public DateTime? ReceiverDate
        {
            get
            {
                return this._receiverdate;
            }
            set
            {
                this._receiverdate = value;
                this.NotifyOfPropertyChange(() => this.ReceiverDate);
            }
        }

        /// <summary>
        /// 回填采购订单之外键
        /// </summary>
        public String FK_PURCHASE_ORDER_BILL_NO
        {
            // The purchase-order Copy fills this with the order's BillNo. The copy from another
            // acceptance bill leaves it null.
            get { return _fk_purchase_order_bill_no; }
            set { _fk_purchase_order_bill_no = value; NotifyOfPropertyChange(() => FK_PURCHASE_ORDER_BILL_NO); }
        }

        /// <summary>
        /// 回填采购订单之外键-副本
        /// </summary>
        public String FK_PURCHASE_ORDER_BILL_NO_BUK
        {
            get { return _fk_purchase_order_bill_noBuk; }
            set { _fk_purchase_order_bill_noBuk = value; NotifyOfPropertyChange(() => FK_PURCHASE_ORDER_BILL_NO_BUK); }
        }

        /// <summary>
        /// 商品总数
        /// </summary>
        public Int64 Procount
        {
            get { return _procount; }
            set { _procount = value; }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? DateStart
        {
            get { return _datestart; }
            set { _datestart = value; NotifyOfPropertyChange(() => DateStart); }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? DateEnd
        {
            get { return _dateend; }
            set { _dateend = value; NotifyOfPropertyChange(() => DateEnd); }
        }


        /// <summary>
        /// 单据类型
        /// </summary>
        public override decimal BillType
        {
            // Always returns the constant 5. There is no setter, so every acceptance bill reports
            // the same BillType whatever data it holds.
            get { return 5; }
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        public ObservableCollection<Project> ProjectNames
        {
            get
            {
                return _projectNames;
            }
            set
            {
                _projectNames = value;
                NotifyOfPropertyChange(() => ProjectNames);
            }
        }

        private bool _handled;

        /// <summary>
        /// 是否处理完毕
        /// </summary>
        public virtual bool Handled
        {
            get { return _handled; }
            set
            {
                _handled = value;
                NotifyOfPropertyChange(() => Handled);
            }
        }
        /// <summary>
        /// 新增货物，通过此方法新增集合，方便判断集合是否存在
        /// </summary>
        /// <param name="prodInfo">商品信息</param>
        /// <param name="insertIndex">插入位置（默认在最后插入）</param>
        public override void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            // A null product is ignored and changes neither ProdNos nor UIProdInfos. Otherwise its
            // ProdNo is appended to ProdNos: for example, ProdNos "P1" plus product "P2" gives
            // "P1,P2", while a null or empty ProdNos gives just "P2", with no leading comma. A
            // copy made by ProdInfoOfReceiverBillInfo.Copy is then appended when insertIndex is
            // -1; any other value is passed to Insert as the position. ProdInfos stays unchanged
            // until ResetObservableCollection runs.
            if (prodInfo == null)
                return;
            // 拼接商品编号
            if (!string.IsNullOrEmpty(ProdNos))
                ProdNos = ProdNos + "," + prodInfo.ProdNo;
            else
                ProdNos = prodInfo.ProdNo;
            // 添加货物
            if (insertIndex == -1)
                UIProdInfos.Add(ProdInfoOfReceiverBillInfo.Copy(prodInfo));
            else
                UIProdInfos.Insert(insertIndex, ProdInfoOfReceiverBillInfo.Copy(prodInfo));
        }

        /// <summary>
        /// 重置绑定集合
        /// 保证单据保存的时候，UI中绑定的集合，能够放到单据子项中
        /// </summary>
        public override void ResetObservableCollection()
        {
            // Clears ProdInfos and then refills it in UIProdInfos order, so additions, removals
            // and reordering made in the UI replace what ProdInfos held before. ProdInfos must be
            // non-null here; New and both Copy paths always leave a list in it.
            ProdInfos.Clear();
            foreach (ProdInfoOfReceiverBillInfo prodInfo in UIProdInfos)
                ProdInfos.Add(prodInfo);
        }


        #region 额外添加的属性，方便UI绑定页面
        /// <summary>
        /// 收货人地址
        /// </summary>
        public virtual string ReceiverFormatAddress
        {
            get
            {
                // Province and city are joined with no separator, and the literal 请选择 counts as
                // empty. For example, province "Hubei", city "Wuhan" and address "1 Main Rd" give
                // "HubeiWuhan1 Main Rd". If both the province and the city are 请选择, only the
                // address remains, and a null part adds nothing to the result.
                return (ReceiverProvinceText == ReceiverCityText ?
                   (ReceiverCityText != "请选择" ?
                       ReceiverCityText : string.Empty)
                   // 如果省和市是一样的，只取一次
                    : (ReceiverProvinceText != "请选择" ? ReceiverProvinceText : string.Empty)
                    + (ReceiverCityText != "请选择" ? ReceiverCityText : string.Empty))
                    + DeliveryAddress;
            }
        }

        /// <summary>
        /// 商品编码
        /// 为了绑定UI界面
        /// </summary>
        public string ProdCustomNo
        {
            get;
            set;
        }
        /// <summary>
        /// 商品名称
        /// 为了绑定UI界面
        /// </summary>
        public string ProdName
        {
            get;
            set;
        }

        /// <summary>
        /// 实收数量
        /// </summary>
        public double? ActualReceivedQuantity
        {
            get;
            set;
        }

        /// <summary>
        /// 差异数量
        /// </summary>
        public double? DifferentQuantity
        {
            get;
            set;
        }

        public string ProdAbstract
        {
            get
            {
                // Reads ProdInfos, not UIProdInfos, so products added in the UI appear in this
                // summary only after ResetObservableCollection. It returns the first product's
                // ToString text, or an empty string when ProdInfos is null or has no items.
                if (this.ProdInfos == null)
                    return string.Empty;
                if (this.ProdInfos.Count == 0)
                    return string.Empty;
                return this.ProdInfos[0].ToString();
            }
        }
        #endregion

        #region 链路单据关系

        /// <summary>
        /// 上级单（一对一）
        /// </summary>
        public virtual LightBillInfo SuperiorInfo { get; set; }

        /// <summary>
        /// 下属单（一对多）
        /// </summary>
        public virtual IList<ReturnedBillInfo> ReturnedBillInfos { get; set; }

        /// <summary>
        /// 下属单（一对多）
        /// </summary>
        public virtual IList<EnterWarehouseBillInfo> EnterWarehouseBillInfos { get; set; }

        /// <summary>
        /// 下属单，顺序（推荐）
        /// </summary>
        public override List<LightBillInfo> SubordinateInfos
        {
            get
            {
                // Builds a new list on every read, with returned bills placed before
                // warehouse-entry bills. A null source list is skipped, and changes made to the
                // returned list don't reach ReturnedBillInfos or EnterWarehouseBillInfos.
                var list = new List<LightBillInfo>();//根据单据产生顺序添加
                if (ReturnedBillInfos != null)
                    list.AddRange(ReturnedBillInfos);
                if (EnterWarehouseBillInfos != null)
                    list.AddRange(EnterWarehouseBillInfos);
                return list;
            }
        }

        /// <summary>
        /// 单据状态
        /// </summary>
        public virtual string Status { get; set; }
        #endregion

        public static ReceiverBillInfo New()
        {
            // ReceiverDate takes the local time at creation. ProdNos starts empty, so the first
            // product added through AddProdInfo gets no leading comma. The empty ProdInfos and
            // AttachmentInfos lists let ResetObservableCollection and the Copy paths run without
            // null checks.
            return new ReceiverBillInfo
            {
                ReceiverDate = DateTime.Now,
                ProdInfos = new List<ProdInfoOfReceiverBillInfo>(),
                SupplierInfo = SupplierInfo.New(),
                AttachmentInfos = new List<AttachmentInfoOfBill>(),
                ProdNos = string.Empty,
            };
        }

        public static ReceiverBillInfo Copy(object info)
        {
            // The ReceiverBillInfo test runs first. Any other type, including null, fails both is
            // tests and gets a blank bill from New.
            if (info is ReceiverBillInfo)
                return Copy(info as ReceiverBillInfo);

            if (info is PurchaseOrderBillInfo)
                return Copy(info as PurchaseOrderBillInfo);

            return New();
        }


        /// <summary>
        /// 重新复制
        /// </summary>
        private static ReceiverBillInfo Copy(ReceiverBillInfo info)
        {
            // Starts from New, so ReceiverDate becomes the current time rather than the source's
            // date. Properties not assigned below, such as FK_PURCHASE_ORDER_BILL_NO,
            // ProjectNames, Handled and SuperiorInfo, keep their defaults.
            var newInfo = ReceiverBillInfo.New();
            newInfo.SupplierInfo = info.SupplierInfo;
            newInfo.SupplierName = info.SupplierName;
            newInfo.SupplierContacterName = info.SupplierContacterName;
            newInfo.SupplierMobie = info.SupplierMobie;
            newInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
            newInfo.SupplierTelNo = info.SupplierTelNo;
            newInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            newInfo.SupplierFaxNo = info.SupplierFaxNo;
            newInfo.SupplierEmail = info.SupplierEmail;
            newInfo.SupplierCustomNo = info.SupplierCustomNo;
            newInfo.ReceiverProvinceCode = info.ReceiverProvinceCode;
            newInfo.ReceiverProvinceText = info.ReceiverProvinceText;
            newInfo.ReceiverCityCode = info.ReceiverCityCode;
            newInfo.ReceiverCityText = info.ReceiverCityText;
            newInfo.DeliveryMode = info.DeliveryMode;
            newInfo.DeliveryAddress = info.DeliveryAddress;
            newInfo.IsInvoced = info.IsInvoced;
            newInfo.InvoiceType = info.InvoiceType;
            newInfo.InvoiceNo = info.InvoiceNo;
            newInfo.PaymentMode = info.PaymentMode;
            newInfo.PaymentConvention = info.PaymentConvention;
            newInfo.ProjectName = info.ProjectName;
            newInfo.Remarks = info.Remarks;
            newInfo.OurName = info.OurName;
            newInfo.OurContacterName = info.OurContacterName;
            newInfo.OurIsMr = info.OurIsMr;
            newInfo.OurEmail = info.OurEmail;
            newInfo.OurTelCountryNo = info.OurTelCountryNo;
            newInfo.OurTelNo = info.OurTelNo;
            newInfo.OurMobie = info.OurMobie;
            newInfo.OurFaxCountryNo = info.OurFaxCountryNo;
            newInfo.OurFaxNo = info.OurFaxNo;
            newInfo.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;//当修改单据的时候，不会改变供应商
            // BillNo is carried over, so the copy keeps the source bill's number instead of
            // getting a new one.
            newInfo.BillNo = info.BillNo;
            newInfo.AggregateAmount = info.AggregateAmount;

            // When the source list is null, the empty list from New stays in place. Otherwise each
            // attachment is passed through AttachmentInfoOfBill.Copy into a new list.
            if (info.AttachmentInfos != null)
                newInfo.AttachmentInfos = info.AttachmentInfos.ToList().Select(item => AttachmentInfoOfBill.Copy(item)).ToList();

            if (info.ProdInfos != null)
            {
                // Products are rebuilt through ProdInfoOfReceiverBillInfo.Copy into a new list.
                // ProdNos is taken from the source only inside this branch, so a source with null
                // ProdInfos leaves ProdNos empty.
                newInfo.ProdInfos = info.ProdInfos.ToList().Select(item => ProdInfoOfReceiverBillInfo.Copy(item)).ToList();
                if (info.ProdInfos != null)
                    newInfo.ProdNos = info.ProdNos;
            }
            return newInfo;
        }

        /// <summary>
        /// 通过采购订单复制
        /// </summary>
        private static ReceiverBillInfo Copy(PurchaseOrderBillInfo info)
        {
            // Starts from New, so ReceiverDate is the current time. The order's Delivery province,
            // city and address fill the Receiver fields, ContractTerms becomes Remarks, and
            // InvoiceNo and BillNo are left unset.
            var newInfo = ReceiverBillInfo.New();
            newInfo.SupplierInfo = info.SupplierInfo;
            newInfo.SupplierName = info.SupplierName;
            newInfo.SupplierContacterName = info.SupplierContacterName;
            newInfo.SupplierMobie = info.SupplierMobie;
            newInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
            newInfo.SupplierTelNo = info.SupplierTelNo;
            newInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            newInfo.SupplierFaxNo = info.SupplierFaxNo;
            newInfo.SupplierEmail = info.SupplierEmail;
            newInfo.SupplierCustomNo = info.SupplierCustomNo;
            newInfo.ReceiverProvinceCode = info.DeliveryProvinceCode;
            newInfo.ReceiverProvinceText = info.DeliveryProvinceText;
            newInfo.ReceiverCityCode = info.DeliveryCityCode;
            newInfo.ReceiverCityText = info.DeliveryCityText;
            newInfo.DeliveryMode = info.DeliveryMode;
            newInfo.DeliveryAddress = info.DeliveryAddress;
            newInfo.IsInvoced = info.IsInvoced;
            newInfo.InvoiceType = info.InvoiceType;
            newInfo.PaymentMode = info.PaymentMode;
            newInfo.PaymentConvention = info.PaymentConvention;
            newInfo.ProjectName = info.ProjectName;
            newInfo.Remarks = info.ContractTerms;
            newInfo.OurName = info.OurName;
            newInfo.OurContacterName = info.OurContacterName;
            newInfo.OurIsMr = info.OurIsMr;
            newInfo.OurEmail = info.OurEmail;
            newInfo.OurTelCountryNo = info.OurTelCountryNo;
            newInfo.OurTelNo = info.OurTelNo;
            newInfo.OurMobie = info.OurMobie;
            newInfo.OurFaxCountryNo = info.OurFaxCountryNo;
            newInfo.OurFaxNo = info.OurFaxNo;
            newInfo.AggregateAmount = info.AggregateAmount;
            // The order's own BillNo becomes this bill's foreign key, which links the acceptance
            // bill back to the purchase order it came from.
            newInfo.FK_PURCHASE_ORDER_BILL_NO = info.BillNo;

            newInfo.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;//当修改单据的时候，不会改变供应商

            // Requires info.AttachmentInfos to be non-null, because ToList on a null sequence
            // throws ArgumentNullException.
            newInfo.AttachmentInfos = info.AttachmentInfos.ToList().Select(item => AttachmentInfoOfBill.Copy(item)).ToList();

            if (info.ProdInfos != null)
            {
                // Same rebuild as in the other overload: products pass through
                // ProdInfoOfReceiverBillInfo.Copy, and ProdNos is taken only when the order has a
                // product list.
                newInfo.ProdInfos = info.ProdInfos.ToList().Select(item => ProdInfoOfReceiverBillInfo.Copy(item)).ToList();
                if (info.ProdInfos != null)
                    newInfo.ProdNos = info.ProdNos;
            }

            // 添加引用，链路
            newInfo.SuperiorInfo = info;

            return newInfo;
        }
    }
    #endregion
}
