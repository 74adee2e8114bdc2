/*
 * Holds a purchase order bill as a bindable entity: header terms, delivery place, product lines
 * inherited from BillInfoWithProd, and status tags read from and written to JSON through the
 * JsonProperty names. Most setters store the value and then call the base NotifyOfPropertyChange.
 * Read-only properties such as DeliveryFormatAddress, ProdStatus, PayStatus, InvoiceStatus and
 * IsAllProdDeliveried derive display values from stored fields on each read. New builds an empty
 * order, and every Copy overload starts from New and carries over fields from another bill,
 * converting each product line through ProdInfoOfPurchaseOrder.Copy. The requisition and quote
 * overloads also remember their source in private fields that SuperiorInfo returns, and
 * AddProdInfo keeps the comma-separated ProdNos string in step with UIProdInfos.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.WPF.Common.Extensions;
    using Quabevo.Core.WPF.Common.LanguageEx;
    using Quabevo.Data.Entity.InquiryAndQuotation;
    using Quabevo.Data.Entity.ProductInfo;
    using Quabevo.Data.Entity.Warehouse;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;

    public class PurchaseOrderBillInfo : BillInfoWithProd<ProdInfoOfPurchaseOrder>, ICacheEntity
    {
        /// <summary>
        /// Backs the AttachmentInfos override, which stores the list here and never reads
        /// base.AttachmentInfos; Copy(PurchaseRequisitionBillInfo) fills it through the setter.
        /// </summary>
        private IList<AttachmentInfoOfBill> _attachmentInfos;
        /// <summary>
        /// 附件
        /// </summary>
        public override IList<AttachmentInfoOfBill> AttachmentInfos
        {
            get { return _attachmentInfos; }
            set
            {
                _attachmentInfos = value;
                NotifyOfPropertyChange(() => AttachmentInfos);
            }
        }

        private string _deliveryaddress;
        private string _deliverycitytext;
        private string _deliverycitycode;
        private DateTime? _deliverydeadlinedate;
        private string _deliveryprovincetext;
        private string _deliveryprovincecode;
        private DateTime? _purchaseorderdate;
        private decimal? _receiverQuantity;
        private decimal? _quantity;
        /// <summary>
        /// Paid and invoiced totals are plain decimals, so they read 0 until set; nothing in this
        /// class computes them, and no Copy overload carries them over.
        /// </summary>
        private decimal _payAmount;
        private decimal _invoiceAmount;
        private IList<EnterWarehouseBillInfo> _enterWarehouseBillInfos;
        /// <summary>
        /// Source bills of the order. Only Copy(PurchaseRequisitionBillInfo) and
        /// Copy(QuoteBillInfo) set these, each on a fresh order from New, so at most one is set per
        /// order and SuperiorInfo prefers the requisition.
        /// </summary>
        private LightBillInfo _purchaseRequisitionBillInfo;
        private LightBillInfo _quoteBillInfo;
        private string _emailSendedTo;
        private DateTime _emailSendedTime;
        /// <summary>
        /// The default 0 maps to no icon in InterchangeStatusIcon.
        /// </summary>
        private int _interchangeStatus;
        private bool _hasWarePaymentInvoiceBusinessFlag;

        /// <summary>
        /// Plain auto-property with no JsonProperty name and no change notification; the Copy
        /// overloads copy AggregateAmount and leave this at 0.
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// For orders the base Remarks is sent and read as contractTerms, while invoice and payment
        /// bills use remarks.
        /// </summary>
        [JsonProperty("contractTerms")]
        public override string Remarks
        {
            get
            {
                return base.Remarks;
            }
            set
            {
                // Text arriving as Line1\r\nLine2 with literal backslashes (14 characters) is
                // stored as two lines joined by a real CR LF. Null and empty strings are stored
                // unchanged, because Replace called on null would throw.
                base.Remarks = !string.IsNullOrEmpty(value) ? value.Replace("\\r\\n", "\r\n") : value;
                base.NotifyOfPropertyChange<string>(() => this.Remarks);
            }
        }

        /// <summary>
        /// 其他约定：服务端的contractTerms，即本单的Remarks
        /// </summary>
        [JsonIgnore]
        public string ContractTerms
        {
            // Reads and writes through Remarks, so the line-break conversion applies here too.
            // JsonIgnore keeps the text from being sent a second time besides contractTerms.
            get { return Remarks; }
            set { Remarks = value; }
        }

        private string _deliverymode;
        /// <summary>
        /// 交货方式
        /// </summary>
        public string DeliveryMode
        {
            get { return _deliverymode; }
            set
            {
                _deliverymode = value;
                NotifyOfPropertyChange(() => DeliveryMode);
            }
        }

        private bool? _isinvoced;
        /// <summary>
        /// 是否开票
        /// </summary>
        public bool? IsInvoced
        {
            get { return _isinvoced; }
            set
            {
                _isinvoced = value;
                NotifyOfPropertyChange(() => IsInvoced);
            }
        }

        private string _invoicetype;
        /// <summary>
        /// 发票类型
        /// </summary>
        public string InvoiceType
        {
            get { return _invoicetype; }
            set
            {
                _invoicetype = value;
                NotifyOfPropertyChange(() => InvoiceType);
            }
        }

        private int? _taxrate;
        /// <summary>
        /// 税率
        /// </summary>
        public int? TaxRate
        {
            get { return _taxrate; }
            set
            {
                _taxrate = value;
                NotifyOfPropertyChange(() => TaxRate);
            }
        }

        private string _paymentmode;
        /// <summary>
        /// 付款方式
        /// </summary>
        public string PaymentMode
        {
            get { return _paymentmode; }
            set
            {
                _paymentmode = value;
                NotifyOfPropertyChange(() => PaymentMode);
            }
        }

        private string _paymentconvention;
        /// <summary>
        /// 付款约定
        /// </summary>
        public string PaymentConvention
        {
            get { return _paymentconvention; }
            set
            {
                _paymentconvention = value;
                NotifyOfPropertyChange(() => PaymentConvention);
            }
        }

        private string _suppliercustomno;
        /// <summary>
        /// 供应商自定义编号
        /// </summary>
        public string SupplierCustomNo
        {
            get { return _suppliercustomno; }
            set
            {
                _suppliercustomno = value;
                NotifyOfPropertyChange(() => SupplierCustomNo);
            }
        }

        [JsonProperty("deliveryAddress")]
        public string DeliveryAddress
        {
            get
            {
                return this._deliveryaddress;
            }
            set
            {
                this._deliveryaddress = value;
                base.NotifyOfPropertyChange<string>(() => this.DeliveryAddress);
            }
        }

        [JsonProperty("deliveryCityText")]
        public string DeliveryCityText
        {
            get
            {
                return this._deliverycitytext;
            }
            set
            {
                this._deliverycitytext = value;
                base.NotifyOfPropertyChange<string>(() => this.DeliveryCityText);
            }
        }

        [JsonProperty("deliveryCityCode")]
        public string DeliveryCityCode
        {
            get
            {
                return this._deliverycitycode;
            }
            set
            {
                this._deliverycitycode = value;
                base.NotifyOfPropertyChange<string>(() => this.DeliveryCityCode);
            }
        }

        /// <summary>
        /// Nullable, and a new order from New has no deadline. Copy(PurchaseRequisitionBillInfo)
        /// takes the requisition's deadline, and Copy(QuoteBillInfo) takes the inquiry's expected
        /// delivery date.
        /// </summary>
        [JsonProperty("deliveryDeadlineDate")]
        public DateTime? DeliveryDeadlineDate
        {
            get
            {
                return this._deliverydeadlinedate;
            }
            set
            {
                this._deliverydeadlinedate = value;
                base.NotifyOfPropertyChange<DateTime?>(() => this.DeliveryDeadlineDate);
            }
        }

        /// <summary>
        /// Only the Text forms of province and city feed DeliveryFormatAddress; the Code forms are
        /// stored and copied but not read in this class.
        /// </summary>
        [JsonProperty("deliveryProvinceText")]
        public string DeliveryProvinceText
        {
            get
            {
                return this._deliveryprovincetext;
            }
            set
            {
                this._deliveryprovincetext = value;
                base.NotifyOfPropertyChange<string>(() => this.DeliveryProvinceText);
            }
        }

        [JsonProperty("deliveryProvinceCode")]
        public string DeliveryProvinceCode
        {
            get
            {
                return this._deliveryprovincecode;
            }
            set
            {
                this._deliveryprovincecode = value;
                base.NotifyOfPropertyChange<string>(() => this.DeliveryProvinceCode);
            }
        }

        public virtual string DeliveryFormatAddress
        {
            get
            {
                // A non-empty ReceiverDetailAdress is returned as the whole address, and the
                // province, city and street fields are then ignored.
                if (this.ReceiverDetailAdress.IsNotNullOrEmpty())
                {
                    return this.ReceiverDetailAdress;
                }
                // When province and city text are equal, the city is used once; otherwise province
                // then city are joined, and in both cases the localized PleaseChoose placeholder
                // becomes empty before the street address is appended. Example: province A, city
                // B, street X gives ABX; province and city both C give CX; both left at the
                // placeholder give just X.
                return ((this.DeliveryProvinceText == this.DeliveryCityText) ? ((this.DeliveryCityText != LanguageReader.GetValue("PleaseChoose")) ? this.DeliveryCityText : string.Empty) : (((this.DeliveryProvinceText != LanguageReader.GetValue("PleaseChoose"))) ? this.DeliveryProvinceText : string.Empty) + ((this.DeliveryCityText != LanguageReader.GetValue("PleaseChoose")) ? this.DeliveryCityText : string.Empty)) + this.DeliveryAddress;
            }
        }

        /// <summary>
        /// No Copy overload sets this, so a copied order formats its address from the province,
        /// city and street fields.
        /// </summary>
        public string ReceiverDetailAdress { get; set; }

        /// <summary>
        /// New sets this to DateTime.Now including the time of day. The Copy overloads keep that
        /// value and never take a date from the source bill.
        /// </summary>
        [JsonProperty("purchaseOrderDate")]
        public DateTime? PurchaseOrderDate
        {
            get
            {
                return this._purchaseorderdate;
            }
            set
            {
                this._purchaseorderdate = value;
                base.NotifyOfPropertyChange<DateTime?>(() => this.PurchaseOrderDate);
            }
        }

        /// <summary>
        /// Filled from JSON and never read within this class.
        /// </summary>
        [JsonProperty("enterFlag")]
        public bool HasRelationEnterWare { get; set; }

        /// <summary>
        /// Only the value 1 counts as completed in ProdStatus, PayStatus and InvoiceStatus; null, 0
        /// or any other number reads as not completed.
        /// </summary>
        [JsonProperty("state")]
        public virtual int? DeliveryStateTag { get; set; }

        [JsonProperty("invoiceState")]
        public virtual int? InvoiceStateTag { get; set; }

        [JsonProperty("payState")]
        public virtual int? PayStateTag { get; set; }

        public virtual string ProdStatus
        {
            get
            {
                // Example: a tag that is null or 2 gives the NoCompleted text, and 1 gives
                // Completed; the text is looked up by key through LanguageReader on each read.
                int? state = this.DeliveryStateTag;
                if (!state.HasValue || this.DeliveryStateTag.Value != 1)
                {
                    return LanguageReader.GetValue("NoCompleted");
                }
                return LanguageReader.GetValue("Completed");
            }
        }

        public string PayStatus
        {
            get
            {
                // Same rule as ProdStatus: only a PayStateTag of 1 yields the CompletedPayment
                // text.
                int? state = this.PayStateTag;
                if (!state.HasValue || this.PayStateTag.Value != 1)
                {
                    return LanguageReader.GetValue("NoCompletedPayment");
                }
                return LanguageReader.GetValue("CompletedPayment");
            }
        }

        public string InvoiceStatus
        {
            get
            {
                // Same rule again: only an InvoiceStateTag of 1 yields the CompletedMakeInvoice
                // text.
                int? state = this.InvoiceStateTag;
                if (!state.HasValue || this.InvoiceStateTag.Value != 1)
                {
                    return LanguageReader.GetValue("NoCompletedMakeInvoice");
                }
                return LanguageReader.GetValue("CompletedMakeInvoice");
            }
        }

        public string ProdCustomNo { get; set; }

        public string ProdName { get; set; }

        /// <summary>
        /// Order-level quantities are only stored; IsAllProdDeliveried sums the per-line
        /// ReceiverQuantity values instead of reading these.
        /// </summary>
        public virtual decimal? ReceiverQuantity
        {
            get
            {
                return this._receiverQuantity;
            }
            set
            {
                this._receiverQuantity = value;
                base.NotifyOfPropertyChange<decimal?>(() => this.ReceiverQuantity);
            }
        }

        public decimal? Quantity
        {
            get
            {
                return this._quantity;
            }
            set
            {
                this._quantity = value;
                base.NotifyOfPropertyChange<decimal?>(() => this.Quantity);
            }
        }

        /// <summary>
        /// True only when some goods have been received and no line with a quantity set has
        /// quantity above received quantity; a missing received quantity counts as 0. Lines
        /// missing the quantity are never counted as undelivered.
        /// </summary>
        public bool IsAllProdDeliveried
        {
            get
            {
                // Example: lines (Quantity 10, received 10) and (Quantity null, received null)
                // give receivedTotal 10 and no shortfall, so the result is true. Changing the
                // first to received 6 makes 10 > 6 mark a shortfall and gives false. An empty list
                // gives total 0 and so false.
                decimal receivedTotal = 0M;
                bool hasUndelivered = false;
                // Without a line list nothing can count as received, so the answer is false.
                if (this.UIProdInfos == null)
                {
                    return false;
                }
                foreach (ProdInfoOfPurchaseOrder prod in this.UIProdInfos)
                {
                    receivedTotal = receivedTotal + (prod.ReceiverQuantity ?? 0M);
                    decimal? quantity = prod.Quantity;
                    decimal? received = prod.ReceiverQuantity;
                    if (quantity.HasValue && quantity.Value > (received ?? 0M))
                    {
                        hasUndelivered = true;
                    }
                }
                return ((receivedTotal > decimal.Zero) && !hasUndelivered);
            }
        }

        public virtual bool DeliveryCompleted
        {
            get
            {
                if (this.UIProdInfos == null)
                {
                    return false;
                }
                // True as soon as the first element exists and is not null, whatever the
                // quantities. An empty collection, or one whose first item is null, gives false.
                return (this.UIProdInfos.FirstOrDefault<ProdInfoOfPurchaseOrder>() != null);
            }
        }

        public override decimal BillType
        {
            get
            {
                // The constant 4 is returned for every purchase order, overriding the base
                // BillType.
                return 4M;
            }
        }

        public decimal PayAmount
        {
            get
            {
                return this._payAmount;
            }
            set
            {
                this._payAmount = value;
                base.NotifyOfPropertyChange<decimal>(() => this.PayAmount);
            }
        }

        public decimal InvoiceAmount
        {
            get
            {
                return this._invoiceAmount;
            }
            set
            {
                this._invoiceAmount = value;
                base.NotifyOfPropertyChange<decimal>(() => this.InvoiceAmount);
            }
        }

        public virtual IList<EnterWarehouseBillInfo> EnterWarehouseBillInfos
        {
            get
            {
                return this._enterWarehouseBillInfos;
            }
            set
            {
                this._enterWarehouseBillInfos = value;
                base.NotifyOfPropertyChange<IList<EnterWarehouseBillInfo>>(() => this.EnterWarehouseBillInfos);
            }
        }

        public virtual LightBillInfo SuperiorInfo
        {
            get
            {
                // A requisition source wins over a quote source. Orders from New or from the other
                // Copy overloads return null.
                return (this._purchaseRequisitionBillInfo ?? this._quoteBillInfo);
            }
        }

        public string EmailSendedTo
        {
            get
            {
                return this._emailSendedTo;
            }
            set
            {
                this._emailSendedTo = value;
                base.NotifyOfPropertyChange<string>(() => this.EmailSendedTo);
            }
        }

        /// <summary>
        /// Non-nullable, so an order never emailed holds DateTime.MinValue.
        /// </summary>
        public DateTime EmailSendedTime
        {
            get
            {
                return this._emailSendedTime;
            }
            set
            {
                this._emailSendedTime = value;
                base.NotifyOfPropertyChange<DateTime>(() => this.EmailSendedTime);
            }
        }

        /// <summary>
        /// ProdNos starts as an empty string, so the first AddProdInfo writes no leading comma. A
        /// non-null UIProdInfos lets AddProdInfo call Add straight away.
        /// </summary>
        public static PurchaseOrderBillInfo New()
        {
            return new PurchaseOrderBillInfo
            {
                PurchaseOrderDate = new DateTime?(DateTime.Now),
                SupplierInfo = SupplierInfo.New(),
                UIProdInfos = new ObservableCollection<ProdInfoOfPurchaseOrder>(),
                ProdNos = string.Empty
            };
        }

        /// <summary>
        /// Copies supplier, delivery, payment, invoice and contract-term fields and the product
        /// lines into a fresh order from New. Bill dates, status tags, pay and invoice amounts,
        /// attachments and the superior bill are not carried, so PurchaseOrderDate becomes the time
        /// of the copy.
        /// </summary>
        public static PurchaseOrderBillInfo Copy(PurchaseOrderBillInfo info)
        {
            PurchaseOrderBillInfo order = New();
            order.SupplierTwoWayBindFlag = info.SupplierTwoWayBindFlag;
            order.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;
            order.SupplierName = info.SupplierName;
            order.SupplierContacterName = info.SupplierContacterName;
            order.SupplierTelNo = info.SupplierTelNo;
            order.SupplierInfo = info.SupplierInfo;
            order.DeliveryProvinceCode = info.DeliveryProvinceCode;
            order.DeliveryProvinceText = info.DeliveryProvinceText;
            order.DeliveryCityText = info.DeliveryCityText;
            order.DeliveryCityCode = info.DeliveryCityCode;
            order.DeliveryAddress = info.DeliveryAddress;
            order.ProjectName = info.ProjectName;
            order.DeliveryMode = info.DeliveryMode;
            order.InvoiceType = info.InvoiceType;
            order.IsInvoced = info.IsInvoced;
            order.TaxRate = info.TaxRate;
            order.PaymentMode = info.PaymentMode;
            order.PaymentConvention = info.PaymentConvention;
            order.ContractTerms = info.ContractTerms;
            order.CustomContractNo = info.CustomContractNo;
            order.PropValue1 = info.PropValue1;
            order.PropValue2 = info.PropValue2;
            order.PropValue3 = info.PropValue3;
            order.Remarks = info.Remarks;
            order.AggregateAmount = info.AggregateAmount;
            if (info.UIProdInfos != null)
            {
                // Each line goes through ProdInfoOfPurchaseOrder.Copy into a new
                // ObservableCollection. When the source has no line list, the empty collection
                // from New stays, so the copy can still take AddProdInfo calls.
                order.UIProdInfos = new ObservableCollection<ProdInfoOfPurchaseOrder>(info.UIProdInfos.Select<ProdInfoOfPurchaseOrder, ProdInfoOfPurchaseOrder>(new Func<ProdInfoOfPurchaseOrder, ProdInfoOfPurchaseOrder>(ProdInfoOfPurchaseOrder.Copy)));
                // ProdNos is copied only together with lines; otherwise it keeps the empty string
                // from New.
                order.ProdNos = info.ProdNos;
            }
            return order;
        }

        /// <summary>
        /// Makes an order from a requisition: the deadline, attachments and product lines; the
        /// requisition becomes the order's superior bill.
        /// </summary>
        public static PurchaseOrderBillInfo Copy(PurchaseRequisitionBillInfo info)
        {
            PurchaseOrderBillInfo order = New();
            order.DeliveryDeadlineDate = info.DeliveryDeadlineDate;
            order.AttachmentInfos = info.AttachmentInfos;
            if (info.UIProdInfos != null)
            {
                // Uses the same per-line conversion as the other overloads, built through a List
                // before ToObservableCollection.
                order.UIProdInfos = (from f in info.UIProdInfos select ProdInfoOfPurchaseOrder.Copy(f)).ToList<ProdInfoOfPurchaseOrder>().ToObservableCollection<ProdInfoOfPurchaseOrder>();
                order.ProdNos = info.ProdNos;
            }
            // Written to the private field, so no change notification fires; SuperiorInfo then
            // returns the requisition.
            order._purchaseRequisitionBillInfo = info;
            return order;
        }

        /// <summary>
        /// Makes an order from a quote: supplier, terms and product lines; the expected delivery
        /// date and place come from the quote's inquiry when it has one. The quote becomes the
        /// order's superior bill.
        /// </summary>
        public static PurchaseOrderBillInfo Copy(QuoteBillInfo info)
        {
            PurchaseOrderBillInfo order = New();
            order.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;
            order.SupplierInfo = info.SupplierInfo;
            order.SupplierName = info.SupplierName;
            order.SupplierContacterName = info.SupplierContacterName;
            order.SupplierMobie = info.SupplierMobie;
            order.SupplierTelCountryNo = info.SupplierTelCountryNo;
            order.SupplierTelNo = info.SupplierTelNo;
            order.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            order.SupplierFaxNo = info.SupplierFaxNo;
            order.SupplierEmail = info.SupplierEmail;
            order.DeliveryMode = info.DeliveryMode;
            order.InvoiceType = info.InvoiceType;
            order.PaymentMode = info.PaymentMode;
            order.PaymentConvention = info.PaymentConvention;
            // The cast uses as, so a quote whose superior is missing or of another bill type
            // leaves the deadline, delivery place, invoice flag and tax rate unset.
            var inquire = info.SuperiorInfo as InquireBillInfo;
            if (inquire != null)
            {
                order.DeliveryDeadlineDate = inquire.ExpectDeliveryDate;
                order.DeliveryProvinceCode = inquire.DeliveryProvinceCode;
                order.DeliveryProvinceText = inquire.DeliveryProvinceText;
                order.DeliveryCityCode = inquire.DeliveryCityCode;
                order.DeliveryCityText = inquire.DeliveryCityText;
                // The inquiry's IsInvoiced fills this order's IsInvoced.
                order.IsInvoced = inquire.IsInvoiced;
                order.TaxRate = inquire.TaxRate;
            }
            if (info.UIProdInfos != null)
            {
                order.UIProdInfos = (from f in info.UIProdInfos select ProdInfoOfPurchaseOrder.Copy(f)).ToList<ProdInfoOfPurchaseOrder>().ToObservableCollection<ProdInfoOfPurchaseOrder>();
                order.ProdNos = info.ProdNos;
            }
            order.AggregateAmount = info.AggregateAmount;
            // Recorded as the source quote; SuperiorInfo returns it because no requisition is set
            // on this fresh order.
            order._quoteBillInfo = info;
            return order;
        }

        /// <summary>
        /// Takes supplier, total and product lines only. No source bill is recorded, so
        /// SuperiorInfo of the result is null.
        /// </summary>
        public static PurchaseOrderBillInfo Copy(QuotationInfo info)
        {
            PurchaseOrderBillInfo order = New();
            order.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;
            order.SupplierName = info.SupplierName;
            order.SupplierContacterName = info.SupplierContacterName;
            order.SupplierTelNo = info.SupplierTelNo;
            order.SupplierInfo = info.SupplierInfo;
            order.AggregateAmount = info.AggregateAmount;
            if (info.UIProdInfos != null)
            {
                order.UIProdInfos = (from f in info.UIProdInfos select ProdInfoOfPurchaseOrder.Copy(f)).ToList<ProdInfoOfPurchaseOrder>().ToObservableCollection<ProdInfoOfPurchaseOrder>();
                order.ProdNos = info.ProdNos;
            }
            return order;
        }

        /// <summary>
        /// Takes project, total and product lines only; the supplier stays the empty
        /// SupplierInfo.New() from New.
        /// </summary>
        public static PurchaseOrderBillInfo Copy(SaleOrderBillInfo info)
        {
            PurchaseOrderBillInfo order = New();
            order.ProjectName = info.ProjectName;
            order.AggregateAmount = info.AggregateAmount;
            if (info.UIProdInfos != null)
            {
                order.UIProdInfos = (from f in info.UIProdInfos select ProdInfoOfPurchaseOrder.Copy(f)).ToList<ProdInfoOfPurchaseOrder>().ToObservableCollection<ProdInfoOfPurchaseOrder>();
                order.ProdNos = info.ProdNos;
            }
            return order;
        }

        /// <summary>
        /// Makes an order from a contract: supplier, terms, total and product lines; the contract's
        /// CustomNo becomes the order's CustomContractNo.
        /// </summary>
        public static PurchaseOrderBillInfo Copy(ContractInfo info)
        {
            PurchaseOrderBillInfo order = New();
            order.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;
            order.SupplierName = info.SupplierName;
            order.SupplierContacterName = info.SupplierContacterName;
            order.SupplierTelNo = info.SupplierTelNo;
            order.SupplierInfo = info.SupplierInfo;
            order.ProjectName = info.ProjectName;
            order.DeliveryMode = info.DeliveryMode;
            order.PaymentMode = info.PaymentMode;
            order.PaymentConvention = info.PaymentConvention;
            order.CustomContractNo = info.CustomNo;
            order.AggregateAmount = info.AggregateAmount;
            if (info.UIProdInfos != null)
            {
                order.UIProdInfos = (from f in info.UIProdInfos select ProdInfoOfPurchaseOrder.Copy(f)).ToList<ProdInfoOfPurchaseOrder>().ToObservableCollection<ProdInfoOfPurchaseOrder>();
                order.ProdNos = info.ProdNos;
            }
            return order;
        }

        public override void AddProdInfo(ProdInfo prodInfo)
        {
            // A null product is ignored, leaving ProdNos and the lines unchanged.
            if (prodInfo != null)
            {
                // ProdNos is a comma-joined list of UsingProdNo values in add order: empty plus P1
                // gives P1, and adding P2 then gives P1,P2. The same product added twice appears
                // twice and yields two lines.
                if (!string.IsNullOrEmpty(this.ProdNos))
                {
                    this.ProdNos = this.ProdNos + "," + prodInfo.UsingProdNo;
                }
                else
                {
                    this.ProdNos = prodInfo.UsingProdNo;
                }
                // UIProdInfos must be non-null here, or Add throws NullReferenceException; New and
                // the Copy overloads set it.
                this.UIProdInfos.Add(ProdInfoOfPurchaseOrder.Copy(prodInfo));
            }
        }

        public override void ResetObservableCollection()
        {
        }

        /// <summary>
        /// Nullable, so a JSON payload without isDeleted leaves it null rather than false.
        /// </summary>
        [JsonProperty("isDeleted")]
        public bool? IsDeleted { get; set; }

        private bool _isIgnoreRemind;
        /// <summary>
        /// 是否忽略提醒信息
        /// </summary>
        public bool IsIgnoreRemind
        {
            get { return _isIgnoreRemind; }
            set
            {
                _isIgnoreRemind = value;
                NotifyOfPropertyChange(() => IsIgnoreRemind);
            }
        }

        private string _customContractNo;
        /// <summary>
        /// 来源合同编号（合同的CustomNo）
        /// </summary>
        public string CustomContractNo
        {
            get { return _customContractNo; }
            set
            {
                _customContractNo = value;
                NotifyOfPropertyChange(() => CustomContractNo);
            }
        }

        /// <summary>
        /// True only when Remarks is non-empty, as for SupplierInfo.
        /// </summary>
        public bool HasDetailInfo
        {
            // A remark made only of spaces still counts as detail, since only null and empty are
            // excluded.
            get { return !string.IsNullOrEmpty(Remarks); }
        }

        private bool _isSendEmail;
        /// <summary>
        /// 已通过邮件发送
        /// </summary>
        public bool IsSendEmail
        {
            get { return _isSendEmail; }
            set
            {
                _isSendEmail = value;
                NotifyOfPropertyChange(() => IsSendEmail);
            }
        }

        private bool _isSendFax;
        /// <summary>
        /// 已通过传真发送
        /// </summary>
        public bool IsSendFax
        {
            get { return _isSendFax; }
            set
            {
                _isSendFax = value;
                NotifyOfPropertyChange(() => IsSendFax);
            }
        }

        private bool _isSendPost;
        /// <summary>
        /// 已邮寄
        /// </summary>
        public bool IsSendPost
        {
            get { return _isSendPost; }
            set
            {
                _isSendPost = value;
                NotifyOfPropertyChange(() => IsSendPost);
            }
        }

        private string _otherSend;
        /// <summary>
        /// 其他发送方式
        /// </summary>
        public string OtherSend
        {
            get { return _otherSend; }
            set
            {
                _otherSend = value;
                NotifyOfPropertyChange(() => OtherSend);
            }
        }

        /// <summary>
        /// 摘要：首个货品名称及项数
        /// </summary>
        public string ProdAbstract
        {
            get
            {
                // Reads ProdInfos rather than UIProdInfos, and gives an empty string for a null or
                // empty list.
                if (this.ProdInfos == null || this.ProdInfos.Count == 0)
                {
                    return string.Empty;
                }

                // Example: three lines whose first is named Bolt give "Bolt等 3项"; a null first
                // name gives "等 3项".
                return this.ProdInfos[0].ProdName + "等 " + this.ProdInfos.Count + "项";
            }
        }

        [JsonProperty("interchangeStatus")]
        public int InterchangeStatus
        {
            get
            {
                return this._interchangeStatus;
            }
            set
            {
                this._interchangeStatus = value;
                base.NotifyOfPropertyChange<int>(() => this.InterchangeStatus);
            }
        }

        public string InterchangeStatusIcon
        {
            get
            {
                // Values 1, 2 and 3 each pick a WPF pack URI for an icon in the theme assembly.
                // The default 0 and any other number fall through to an empty string.
                switch (this.InterchangeStatus)
                {
                    case 1:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Icons/OrderOnline/noReceive.png";

                    case 2:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Icons/OrderOnline/haveReceive.png";

                    case 3:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Icons/OrderOnline/haveCancel.png";
                }
                return string.Empty;
            }
        }

        [JsonProperty("hasWarePaymentInvoiceBusinessFlag")]
        public bool HasWarePaymentInvoiceBusinessFlag
        {
            get
            {
                return this._hasWarePaymentInvoiceBusinessFlag;
            }
            set
            {
                this._hasWarePaymentInvoiceBusinessFlag = value;
                base.NotifyOfPropertyChange<bool>(() => this.HasWarePaymentInvoiceBusinessFlag);
            }
        }

        /// <summary>
        /// Filled from JSON interchangeRecords, with each entry carrying a context text and an
        /// operate time. As a plain auto-property, replacing the list raises no notification.
        /// </summary>
        [JsonProperty("interchangeRecords")]
        public IList<OrderLogInfo> OrderLogInfos { get; set; }
    }
}
