/*
 * Models a purchase order bill on top of BillInfo, adding delivery, invoice, payment, contract and
 * extra-sending fields whose setters raise change notifications. Product lines live in two lists:
 * ProdInfos holds the stored lines, and UIProdInfos is a separate observable list used for
 * editing. The ProdInfos setter rebuilds UIProdInfos, and ResetObservableCollection writes the
 * edited lines back. ProdNos is kept in step with product adds and removes, and SuperiorInfo and
 * SubordinateInfos link the order to upstream and downstream bills. The static New and Copy
 * overloads create fresh orders from scratch or from an existing order, requisition, quote or
 * contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Quabevo.Domain.Modules.Bills
{
    public class PurchaseOrderBillInfo : BillInfo
    {
        public enum OrderStatus 
        {
            /// <summary>
            /// The explicit numbers fix each member's integer value, so reordering the members does
            /// not change what is stored or compared.
            /// </summary>
            UnImplement = 0, Implemented=1, Revoked=2
        }

        /// <summary>
        /// A new instance starts as UnImplement because that member is 0, the enum's default value.
        /// </summary>
        private PurchaseOrderBillInfo.OrderStatus _status;

        private DateTime? _deliveryDeadlineDate;
        private string _deliveryMode;
        private string _deliveryAddress;
        private bool? _isInvoced;
        private string _invoiceType;
        private string _paymentMode;
        private string _paymentConvention;
        private string _contractNo;
        private string _customcontractNo;
        private string _contractTerms;
        private DateTime? _purchaseOrderDate;

        /// <summary>
        /// Stored product lines; edits made through UIProdInfos reach this list only when
        /// ResetObservableCollection runs.
        /// </summary>
        private IList<ProdInfoOfPurchaseOrder> _prodInfos;
        
        private IList<ReceiverBillInfo> _receiverBillInfos;
        private IList<EnterWarehouseBillInfo> _enterWarehouseBillInfos;
        private IList<PaymentrecordInfo> _paymentrecordInfos;

        //追溯
        private LightBillInfo _purchaseRequisitionBillInfo;
        /// <summary>
        /// SuperiorInfo falls back to this quote only when the requisition link is null.
        /// </summary>
        private LightBillInfo _quoteBillInfo;

        //交付地点
        private string _deliveryProvinceCode;
        private string _deliveryProvinceText;
        private string _deliveryCityCode;
        private string _deliveryCityText;

        private int? _taxRate;

        //额外发送
        private bool _isSendPost;
        private bool _isSendFax;
        private bool _isSendEmail;
        private string _otherSend;

        /// <summary>
        /// Product numbers of the lines added or removed through AddProdInfos, the private
        /// AddProdInfo and RemoveProdInfo; duplicates are allowed, since Remove drops only the
        /// first match.
        /// </summary>
        private IList<string> _prodNos;

        private string _billNoCustomPart;

        public virtual PurchaseOrderBillInfo.OrderStatus Status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                this.NotifyOfPropertyChange(() => this.Status);
            }
        }

        /// <summary>
        /// Falls back to "DD" when the stored part is null or empty, so CustomBillNo always has a
        /// non-empty first segment.
        /// </summary>
        public virtual string BillNoCustomPart
        {
            get
            {
                if (_billNoCustomPart.IsNullOrEmpty())
                    return "DD";
                return _billNoCustomPart;
            }
            set
            {
                _billNoCustomPart = value;
                this.NotifyOfPropertyChange(() => this.BillNoCustomPart);
            }
        }

        /// <summary>
        /// Keeps the second and third hyphen-separated segments of BillNo and puts the custom part
        /// in front of them; for example BillNo "X-12-345" with no custom part gives "DD-12-345".
        /// "A-B-C-D" gives "DD-B-C", because segments after the third are dropped. BillNo must
        /// contain at least two hyphens, or indexing parts[2] throws.
        /// </summary>
        public override string CustomBillNo
        {
            get
            {
                string customPart = BillNoCustomPart;
                string[] parts = this.BillNo.Split('-');
                string result = string.Format("{0}-{1}-{2}", customPart, parts[1], parts[2]);
                return result;
            }
        }

        /// <summary>
        /// The "请选择" selection prompt counts as empty text. When the province and city texts are
        /// equal, the city is written once, so province "C", city "C" and address "Road 1" give
        /// "CRoad 1". Province "P", city "C" and the same address give "PCRoad 1". A null address
        /// adds nothing, because string concatenation treats null as empty.
        /// </summary>
        public virtual string DeliveryFormatAddress
        {
            get
            {
                return ((this.DeliveryProvinceText == this.DeliveryCityText ? (this.DeliveryCityText != "请选择" ? this.DeliveryCityText : string.Empty) : (this.DeliveryProvinceText != "请选择" ? this.DeliveryProvinceText : string.Empty) + (this.DeliveryCityText != "请选择" ? this.DeliveryCityText : string.Empty)) + this.DeliveryAddress);
            }
        }

        public virtual bool IsSendPost
        {
            get { return this._isSendPost; }
            set
            {
                this._isSendPost = value;
                this.NotifyOfPropertyChange(() => this.IsSendPost);
            }
        }

        public virtual bool IsSendFax
        {
            get { return this._isSendFax; }
            set
            {
                this._isSendFax = value;
                this.NotifyOfPropertyChange(() => this.IsSendFax);
            }
        }

        public virtual bool IsSendEmail
        {
            get { return this._isSendEmail; }
            set
            {
                this._isSendEmail = value;
                this.NotifyOfPropertyChange(() => this.IsSendEmail);
            }
        }

        public virtual string OtherSend
        {
            get { return this._otherSend; }
            set
            {
                this._otherSend = value;
                this.NotifyOfPropertyChange(() => this.OtherSend);
            }
        }

        public virtual DateTime? DeliveryDeadlineDate
        {
            get { return this._deliveryDeadlineDate; }
            set {
                this._deliveryDeadlineDate = value;
                this.NotifyOfPropertyChange(() => this.DeliveryDeadlineDate);
            }
        }

        public virtual string DeliveryMode
        {
            get { return this._deliveryMode; }
            set
            {
                this._deliveryMode = value;
                this.NotifyOfPropertyChange(() => this.DeliveryMode);
            }
        }

        public virtual string CustomContractNo
        {
            get { return this._customcontractNo; }
            set
            {
                this._customcontractNo = value;
                this.NotifyOfPropertyChange(() => this.CustomContractNo);
            }
        }

        public virtual string DeliveryProvinceCode
        {
            get { return this._deliveryProvinceCode; }
            set {
                this._deliveryProvinceCode = value;
                this.NotifyOfPropertyChange(() => this.DeliveryProvinceCode);
            }
        }
        public virtual string DeliveryProvinceText
        {
            get { return this._deliveryProvinceText; }
            set {
                this._deliveryProvinceText = value;
                this.NotifyOfPropertyChange(() => this.DeliveryProvinceText);
            }
        }
        public virtual string DeliveryCityCode
        {
            get { return this._deliveryCityCode; }
            set {
                this._deliveryCityCode = value;
                this.NotifyOfPropertyChange(() => this.DeliveryCityCode);
            }
        }
        public virtual string DeliveryCityText
        {
            get { return this._deliveryCityText; }
            set {
                this._deliveryCityText = value;
                this.NotifyOfPropertyChange(() => this.DeliveryCityText);
            }
        }
        public virtual string DeliveryAddress
        {
            get { return this._deliveryAddress; }
            set {
                this._deliveryAddress = value;
                this.NotifyOfPropertyChange(() => this.DeliveryAddress);
            }
        }

        public virtual bool? IsInvoced
        {
            get { return this._isInvoced; }
            set {
                this._isInvoced = value;
                this.NotifyOfPropertyChange(() => this.IsInvoced);
            }
        }
        public virtual string InvoiceType
        {
            get { return this._invoiceType; }
            set {
                this._invoiceType = value;
                this.NotifyOfPropertyChange(() => this.InvoiceType);
            }
        }
        public virtual int? TaxRate
        {
            get { return this._taxRate; }
            set {
                this._taxRate = value;
                this.NotifyOfPropertyChange(() => this.TaxRate);
            }
        }

        public virtual string PaymentMode
        {
            get { return this._paymentMode; }
            set {
                this._paymentMode = value;
                this.NotifyOfPropertyChange(() => this.PaymentMode);
            }
        }
        public virtual string PaymentConvention
        {
            get { return this._paymentConvention; }
            set {
                this._paymentConvention = value;
                this.NotifyOfPropertyChange(() => this.PaymentConvention);
            }
        }

        public virtual string ContractNo
        {
            get { return this._contractNo; }
            set
            {
                this._contractNo = value;
                this.NotifyOfPropertyChange(() => this.ContractNo);
            }
        }

        public virtual string ContractTerms
        {
            get { return this._contractTerms; }
            set
            {
                this._contractTerms = value;
                this.NotifyOfPropertyChange(() => this.ContractTerms);
            }
        }

        public virtual DateTime? PurchaseOrderDate
        {
            get { return this._purchaseOrderDate; }
            set
            {
                this._purchaseOrderDate = value;
                this.NotifyOfPropertyChange(() => this.PurchaseOrderDate);
            }
        }

        public virtual IList<string> ProdNos
        {
            get { return this._prodNos; }
            set { 
                this._prodNos = value;
                this.NotifyOfPropertyChange(() => this.ProdNos);
            }
        }

        /// <summary>
        /// A null list is ignored; each item is copied into a new purchase order line and appended,
        /// and its ProdNo is recorded.
        /// </summary>
        public virtual void AddProdInfos(IList<ProdInfo> prodInfos) 
        {
            if (prodInfos == null)
                return;
            foreach (ProdInfo prodInfo in prodInfos)
                this.AddProdInfo(prodInfo);
        }

        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="prodInfo">产品</param>
        private void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            if (prodInfo == null)
                return;
            // ProdNos is always appended at the end, even when the line is inserted at an index,
            // so after a replace the two lists need not share an order. Both ProdNos and
            // UIProdInfos must be non-null here.
            this.ProdNos.Add(prodInfo.ProdNo);
            // -1 means append; any other value must be a valid insert position in UIProdInfos.
            if (insertIndex == -1)
                this.UIProdInfos.Add(ProdInfoOfPurchaseOrder.Copy(prodInfo));
            else
                this.UIProdInfos.Insert(insertIndex, ProdInfoOfPurchaseOrder.Copy(prodInfo));
        }

        /// <summary>
        /// Adds the given line object itself, without copying it, and leaves ProdNos unchanged.
        /// </summary>
        public virtual void AddProdInfo(ProdInfoOfPurchaseOrder currentProdInfo)
        {
            this.UIProdInfos.Add(currentProdInfo);
        }

        /// <summary>
        /// Removes the line from UIProdInfos and the first matching product number from ProdNos; a
        /// null line does nothing.
        /// </summary>
        public virtual void RemoveProdInfo(ProdInfoOfPurchaseOrder currentProdInfo)
        {
            if (currentProdInfo == null)
                return;
            this.ProdNos.Remove(currentProdInfo.ProdNo);
            this.UIProdInfos.Remove(currentProdInfo);
        }

        /// <summary>
        /// Replaces a line with a copy of a product while keeping its slot. With lines [A, B, C],
        /// replacing B captures index 1 before removal, giving [A, C] and then [A, B', C]. If the
        /// line is not in UIProdInfos, IndexOf returns -1 and the copy is appended instead.
        /// </summary>
        public virtual void ReplaceProdInfo(ProdInfoOfPurchaseOrder currentProdInfo, ProdInfo prodInfo)
        {
            if (currentProdInfo == null || prodInfo == null)
                return;
            int currentProdInfoIndex = this.UIProdInfos.IndexOf(currentProdInfo);
            this.RemoveProdInfo(currentProdInfo);
            this.AddProdInfo(prodInfo, currentProdInfoIndex);
        }

        private IList<ProdInfoOfPurchaseOrder> _uiProdInfos;

        /// <summary>
        /// The setter raises no change notification; the ProdInfos setter raises one for this
        /// property itself after replacing it.
        /// </summary>
        public virtual IList<ProdInfoOfPurchaseOrder> UIProdInfos//必须初始化
        {
            get
            { return _uiProdInfos; }
            set
            {_uiProdInfos = value;}
        }

        /// <summary>
        /// Summarises the order by the first UI line's product name, or "--" when the list is null
        /// or empty.
        /// </summary>
        public virtual string ProdAbstract
        {
            get
            {
                if (UIProdInfos != null && UIProdInfos.Count > 0)
                {
                    return UIProdInfos[0].ProdName;
                }

                return "--";
            }
        }
          

        /// <summary>
        /// 采购产品信息
        /// </summary>
        public virtual IList<ProdInfoOfPurchaseOrder> ProdInfos
        {
            get { return this._prodInfos; }
            // A non-null value is wrapped in a new ObservableCollection, which copies the item
            // references into its own list. Adding or removing UI lines therefore leaves ProdInfos
            // unchanged, while edits to a shared line object show in both. Assigning null keeps
            // the previous UIProdInfos.
            set {
                this._prodInfos = value;
                this.NotifyOfPropertyChange(() => this.ProdInfos);
                if (_prodInfos != null)
                {
                    this.UIProdInfos = new ObservableCollection<ProdInfoOfPurchaseOrder>(_prodInfos);
                    this.NotifyOfPropertyChange(() => this.UIProdInfos);
                }
            }
        }

        /// <summary>
        /// Copies the UI lines back into ProdInfos by clearing and re-adding the same objects, so
        /// ProdInfos must be non-null and modifiable. UIProdInfos is a separate collection, so
        /// clearing ProdInfos does not empty the list being iterated.
        /// </summary>
        public override void ResetObservableCollection()
        {
            this.ProdInfos.Clear();
            foreach (var item in this.UIProdInfos)
            {
                this.ProdInfos.Add(item);
            }
        }

        /// <summary>
        /// Prefers the requisition link, then the quote link, and is null when neither is set, as
        /// for orders made by New or Copy from a contract.
        /// </summary>
        public virtual LightBillInfo SuperiorInfo
        {
            get
            {
                return this._purchaseRequisitionBillInfo ?? this._quoteBillInfo;
            }
        }

        public virtual LightBillInfo PurchaseRequisitionBillInfo
        {
            get { return this._purchaseRequisitionBillInfo; }
            set
            {
                this._purchaseRequisitionBillInfo = value;
                this.NotifyOfPropertyChange(() => PurchaseRequisitionBillInfo);
            }
        }

        public virtual LightBillInfo QuoteBillInfo
        {
            get { return this._quoteBillInfo; }
            set
            {
                this._quoteBillInfo = value;
                this.NotifyOfPropertyChange(() => QuoteBillInfo);
            }
        }

        /// <summary>
        /// Builds a new list on each call, ordered as receiver bills, then warehouse entry bills,
        /// then payment records; any null source list is skipped.
        /// </summary>
        public virtual IList<LightBillInfo> SubordinateInfos
        {
            get {
                List<LightBillInfo> infos = new List<LightBillInfo>();
                if (this._receiverBillInfos != null)
                    infos.AddRange(this._receiverBillInfos);
                if (this._enterWarehouseBillInfos != null)
                    infos.AddRange(this._enterWarehouseBillInfos);
                if (PaymentrecordInfos != null && PaymentrecordInfos.Any() )
                    infos.AddRange(this.PaymentrecordInfos);
                return infos;
            }
        }
        public virtual IList<ReceiverBillInfo> ReceiverBillInfos
        {
            get {
                return this._receiverBillInfos; 
            }
            set {
                this._receiverBillInfos = value;
                this.NotifyOfPropertyChange(() => this.ReceiverBillInfos);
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
                this.NotifyOfPropertyChange(() => this.EnterWarehouseBillInfos);
            }
        }

        /// <summary>
        /// Backs PaymentrecordInfos; that property's setter raises no change notification.
        /// </summary>
        private IList<PaymentrecordInfo> _paymentrecordInfoList;

        public virtual IList<PaymentrecordInfo> PaymentrecordInfos
        {
            get => _paymentrecordInfoList;
            set => _paymentrecordInfoList = value;
        }

        /// <summary>
        /// Reports the sent label when any of the post, fax or email flags is set or OtherSend has
        /// text, and the unsent label otherwise.
        /// </summary>
        public virtual string SendStatus
        {
            get
            { 
                if (this.IsSendEmail || this.IsSendFax || this.IsSendPost || !string.IsNullOrEmpty(this.OtherSend))
                {
                    return "已发送";
                }
                return "未发送";
            }
        }

        public virtual string ProdStatus
        {
            get{
                // A completed-delivery mark on the order short-circuits to fully delivered without
                // looking at the received quantities.
                if (this.DeliveryCompleted)
                {
                    return "全部交付";
                }
                else
                {
                    // Summed across every line, including lines whose ordered quantity is null.
                    double alreadyDeliveryQuantity = 0;
                    bool isHave = false;
                    foreach (ProdInfoOfPurchaseOrder item in ProdInfos)
                    {
                        alreadyDeliveryQuantity += item.ReceiverQuantity ?? 0;
                        // A line counts as outstanding when less was received than ordered; a
                        // missing received quantity counts as zero, and lines with a null ordered
                        // quantity never count. For example, ordered 10 and received 4 gives
                        // partial delivery; all lines fully received give full delivery; a total
                        // received of 0 gives not delivered. ProdInfos must not be null here.
                        if (item.Quantity.HasValue && item.Quantity > (item.ReceiverQuantity ?? 0))
                        {
                            isHave = true;
                        }
                    }

                    if (alreadyDeliveryQuantity == 0)
                    {
                        return "未交付";
                    }
                    else if (isHave)
                    {
                        return "部分交付";
                    }
                    else
                    {
                        return "全部交付";
                    }
                }
            }
        }

        /// <summary>
        /// Looks only at the first stored line: the order counts as completed when that line has a
        /// DeliveryCompletedQuantity value. An empty list gives false, and ProdInfos must be
        /// non-null.
        /// </summary>
        public virtual bool DeliveryCompleted
        {
            get {
                ProdInfoOfPurchaseOrder prodInfo = ProdInfos.FirstOrDefault();
                return prodInfo != null && prodInfo.DeliveryCompletedQuantity.HasValue;
            }
        }

        /// <summary>
        /// Dated at the current time with a new supplier and empty lists. Setting ProdInfos here
        /// also builds an empty UIProdInfos, so every product list starts non-null, as the add and
        /// remove methods require.
        /// </summary>
        public static PurchaseOrderBillInfo New()
        {
            return new PurchaseOrderBillInfo
            {
                PurchaseOrderDate = DateTime.Now,
                SupplierInfo = SupplierInfo.New(),
                AttachmentInfos = new List<AttachmentInfoOfBill>(),
                ProdInfos = new List<ProdInfoOfPurchaseOrder>(),
                ProdNos = new List<string>()
            };
        }

        /// <summary>
        /// Carries over the supplier, delivery, invoice, payment, contract, project and our-side
        /// contact fields. PurchaseOrderDate stays at the time set by New, and the order status and
        /// the requisition and quote links are not copied. SupplierInfo is shared by reference,
        /// while attachments and product lines get new objects through their Copy methods.
        /// </summary>
        public static PurchaseOrderBillInfo Copy(PurchaseOrderBillInfo info)
        {
            var newInfo = PurchaseOrderBillInfo.New();
            newInfo.SupplierInfo = info.SupplierInfo;
            newInfo.SupplierName = info.SupplierName;
            newInfo.SupplierContacterName = info.SupplierContacterName;
            newInfo.SupplierMobie = info.SupplierMobie;
            newInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
            newInfo.SupplierTelNo = info.SupplierTelNo;
            newInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            newInfo.SupplierFaxNo = info.SupplierFaxNo;
            newInfo.SupplierEmail = info.SupplierEmail;

            newInfo.DeliveryMode = info.DeliveryMode;
            // The new order starts without a delivery deadline even when the source has one.
            newInfo.DeliveryDeadlineDate = null;
            newInfo.DeliveryProvinceCode = info.DeliveryProvinceCode;
            newInfo.DeliveryProvinceText = info.DeliveryProvinceText;
            newInfo.DeliveryCityText = info.DeliveryCityText;
            newInfo.DeliveryCityCode = info.DeliveryCityCode;
            newInfo.DeliveryAddress = info.DeliveryAddress;
            newInfo.IsInvoced = info.IsInvoced;
            newInfo.InvoiceType = info.InvoiceType;
            newInfo.TaxRate = info.TaxRate;
            newInfo.PaymentMode = info.PaymentMode;
            newInfo.PaymentConvention = info.PaymentConvention;
            newInfo.ContractNo = info.ContractNo;
            newInfo.ContractTerms = info.ContractTerms;
            newInfo.ProjectName = info.ProjectName;
            newInfo.PropValue1 = info.PropValue1;
            newInfo.PropValue2 = info.PropValue2;
            newInfo.PropValue3 = info.PropValue3;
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
            newInfo.CustomContractNo = info.CustomContractNo;

            // When the source has no attachments, the empty list from New is kept.
            if (info.AttachmentInfos != null)
                newInfo.AttachmentInfos = new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));

            if(info.ProdInfos != null)
            {
                // UIProdInfos is rebuilt from these copied lines by the ProdInfos setter.
                newInfo.ProdInfos = new List<ProdInfoOfPurchaseOrder>(info.ProdInfos.ToList().Select(ProdInfoOfPurchaseOrder.Copy));
                if (info.ProdInfos != null)
                    newInfo.ProdNos = new List<string>(info.ProdNos);
            }

            return newInfo;
        }
        /// <summary>
        /// Takes only the delivery deadline, attachments and product lines from the requisition, so
        /// the supplier stays the blank one from New. It then links the requisition, so
        /// SuperiorInfo returns it.
        /// </summary>
        public static PurchaseOrderBillInfo Copy(PurchaseRequisitionBillInfo info)
        {
            var newInfo = PurchaseOrderBillInfo.New();
            newInfo.DeliveryDeadlineDate = info.DeliveryDeadlineDate;
            if (info.AttachmentInfos != null)
                newInfo.AttachmentInfos = new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));

            if (info.ProdInfos != null)
            {
                newInfo.ProdInfos = new List<ProdInfoOfPurchaseOrder>(info.ProdInfos.ToList().Select(ProdInfoOfPurchaseOrder.Copy));
                newInfo.ProdNos = new List<string>(info.ProdNos);
            }
            // PurchaseRequisitionBillInfo has type LightBillInfo, so the requisition bill itself
            // is stored as the upstream link.
            newInfo.PurchaseRequisitionBillInfo = info;

            return newInfo;
        }

        /// <summary>
        /// Takes supplier details and product lines from the quote, and delivery, invoice, payment
        /// and tax settings from the quote's SuperiorInfo. That upstream bill must be an
        /// InquireBillInfo: otherwise the as cast yields null and reading DeliveryMode throws. No
        /// delivery address or attachments are copied.
        /// </summary>
        public static PurchaseOrderBillInfo Copy(QuoteBillInfo info)
        {
            var newInfo = PurchaseOrderBillInfo.New();
            InquireBillInfo quoteInfo = info.SuperiorInfo as InquireBillInfo;
            newInfo.SupplierInfo = info.SupplierInfo;
            newInfo.SupplierName = info.SupplierName;
            newInfo.SupplierContacterName = info.SupplierContacterName;
            newInfo.SupplierMobie = info.SupplierMobie;
            newInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
            newInfo.SupplierTelNo = info.SupplierTelNo;
            newInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            newInfo.SupplierFaxNo = info.SupplierFaxNo;
            newInfo.SupplierEmail = info.SupplierEmail;

            newInfo.DeliveryMode = quoteInfo.DeliveryMode;
            // The inquiry's expected delivery date becomes this order's delivery deadline.
            newInfo.DeliveryDeadlineDate = quoteInfo.ExpectDeliveryDate;
            newInfo.DeliveryProvinceCode = quoteInfo.DeliveryProvinceCode;
            newInfo.DeliveryProvinceText = quoteInfo.DeliveryProvinceText;
            newInfo.DeliveryCityCode = quoteInfo.DeliveryCityCode;
            newInfo.DeliveryCityText = quoteInfo.DeliveryCityText;
            newInfo.IsInvoced = quoteInfo.IsInvoiced;
            newInfo.InvoiceType = quoteInfo.InvoiceType;
            newInfo.PaymentMode = quoteInfo.PaymentMode;
            newInfo.PaymentConvention = quoteInfo.PaymentConvention;
            newInfo.TaxRate = quoteInfo.TaxRate;

            if (info.ProdInfos != null)
            {
                newInfo.ProdInfos = new List<ProdInfoOfPurchaseOrder>(info.ProdInfos.ToList().Select(ProdInfoOfPurchaseOrder.Copy));
                newInfo.ProdNos = new List<string>(info.ProdNos);
            }
            // Linking the quote makes SuperiorInfo return it as long as no requisition link is
            // set.
            newInfo.QuoteBillInfo = info;

            return newInfo;
        }

        /// <summary>
        /// Copies supplier and our-side contact details, payment and delivery modes, attachments
        /// and lines from a contract. The contract's Remarks become ContractTerms and its CustomNo
        /// becomes CustomContractNo. No upstream link is set, so SuperiorInfo stays null.
        /// </summary>
        public static PurchaseOrderBillInfo Copy(ContractInfo info)
        {
            var newInfo = PurchaseOrderBillInfo.New();
            newInfo.SupplierInfo = info.SupplierInfo;
            newInfo.SupplierName = info.SupplierName;
            newInfo.SupplierContacterName = info.SupplierContacterName;
            newInfo.SupplierMobie = info.SupplierMobie;
            newInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
            newInfo.SupplierTelNo = info.SupplierTelNo;
            newInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            newInfo.SupplierFaxNo = info.SupplierFaxNo;
            newInfo.SupplierEmail = info.SupplierEmail;

            newInfo.DeliveryMode = info.DeliveryMode;
            newInfo.PaymentMode = info.PaymentMode;
            newInfo.PaymentConvention = info.PaymentConvention;
            newInfo.ContractTerms = info.Remarks;
            newInfo.OurName = info.OurName;
            newInfo.OurContacterName = info.OurContacterName;
            newInfo.OurIsMr = info.OurIsMr;
            newInfo.OurEmail = info.OurEmail;
            newInfo.OurTelCountryNo = info.OurTelCountryNo;
            newInfo.OurTelNo = info.OurTelNo;
            newInfo.OurMobie = info.OurMobie;
            newInfo.OurFaxCountryNo = info.OurFaxCountryNo;
            newInfo.OurFaxNo = info.OurFaxNo;
            newInfo.CustomContractNo = info.CustomNo;
            // The contract's aggregate amount is taken as-is, not recomputed from the copied
            // lines.
            newInfo.AggregateAmount = info.AggregateAmount;
            if (info.AttachmentInfos != null)
                newInfo.AttachmentInfos = new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));

            if (info.ProdInfos != null)
            {
                newInfo.ProdInfos = new List<ProdInfoOfPurchaseOrder>(info.ProdInfos.ToList().Select(ProdInfoOfPurchaseOrder.Copy));
                if (info.ProdInfos != null)
                    newInfo.ProdNos = new List<string>(info.ProdNos);
            }

            return newInfo;
        }
        
    }
}
