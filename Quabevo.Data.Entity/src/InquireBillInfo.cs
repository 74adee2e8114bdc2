/*
 * Holds one inquiry bill both as an editable view model and as a stored row. Each settable
 * property writes its field and then raises a change notification. New and the Copy overloads
 * build fresh bills with empty lists, either from scratch, from another inquiry or from a purchase
 * requisition. Editing works on separate UI collections, UISupplierInfos and UIProdInfos.
 * ResetObservableCollection writes those back into SupplierInfos and ProdInfos and rebuilds
 * ProdNos. SupplierNos is a comma-joined string that the Add, Remove and Replace supplier methods
 * keep in step with the UI supplier list. SupplierInfos has to be set before the supplier methods
 * run, because its setter is what creates UISupplierInfos.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.WPF;
using System.Linq.Expressions;
using Quabevo.Core.Infrastructure;
using DapperExtensions.Mapper;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// KnownType lets data-contract serialization accept ProdInfo instances where the declared
    /// types allow a base type. The base class supplies the product lists, typed as
    /// ProdInfoOfInquire.
    /// </summary>
    [KnownType(typeof(ProdInfo))]
    [Description("询价单基本信息")]
    public class InquireBillInfo : BillInfoWithProd<ProdInfoOfInquire>
    {
        private IList<AttachmentInfoOfBill> _attachmentInfos;
        /// <summary>
        /// 附件
        /// </summary>
        public override IList<AttachmentInfoOfBill> AttachmentInfos
        {
            // Setting the list replaces it whole and raises one notification; adding to or
            // removing from the list does not notify.
            get { return _attachmentInfos; }
            set
            {
                _attachmentInfos = value;
                NotifyOfPropertyChange(() => AttachmentInfos);
            }
        }

        /// <summary>
        /// Backing fields for the notifying properties below; each is written only through its
        /// property so the UI hears of the change.
        /// </summary>
        private string _billTitle;
        private string _companyName;
        private DateTime? _inquireDate;
        private bool? _isHaveTax;
        private bool _isMr;
        private IList<ProdInfoOfInquire> _prodInfos;
        private IList<QuoteBillInfo> _subordinateInfos;
        private LightBillInfo _superiorInfo;
        private IList<SupplierInfoOfInquire> _supplierInfos;
        private string _supplierNos;

      /// <summary>
        /// 报价截至日期
        /// </summary>
        private DateTime? _quoteDeadlineDate;
        /// <summary>
        /// 期望交货日期
        /// </summary>
        private DateTime? _expectDeliveryDate;
        /// <summary>
        /// 交货方式（0：自提，1：送货）
        /// </summary>
        private string _deliveryMode;
        /// <summary>
        /// 付款方式
        /// </summary>
        private string _paymentMode;
        /// <summary>
        /// 付款规定（0：款到发货，1：货到付款，2：验收付款，3：质保金，4：其他收款规定)
        /// </summary>
        private string _paymentConvention;
        /// <summary>
        /// 交货地点且（省）
        /// </summary>
        private string _deliveryProvinceCode;
        /// <summary>
        /// 交货地点且（省）
        /// </summary>
        private string _deliveryProvinceText;
        /// <summary>
        /// 交货地点（市）
        /// </summary>
        private string _deliveryCityCode;

        /// <summary>
        /// 交货地点（市）
        /// </summary>
        private string _deliveryCityText;
        /// <summary>
        /// 是否已开票
        /// </summary>
        private bool? _isInvoiced;
        /// <summary>
        /// 发票类型
        /// </summary>
        private string _invoiceType;
        /// <summary>
        /// 税率
        /// </summary>
        private int? _taxRate;
        /// <summary>
        /// Backs IsPublished, which is stored in the IsPublished column.
        /// </summary>
        private bool _isPublished;
        /// <summary>
        /// Plain auto-property with no change notification, so bindings do not refresh when it is
        /// set.
        /// </summary>
        public int SubordinateInfosCount { get; set; }
        /// <summary>
        /// Joins province and city text and drops the picker value "请选择", which is treated as no
        /// choice. Equal texts are shown once: "A"/"A" gives "A". Province "A" with city "请选择"
        /// gives "A", and both "请选择" gives an empty string. If both are null they are equal and not
        /// "请选择", so the result is null rather than empty.
        /// </summary>
        public string DeliveryFormatAddress
        {

            get {
                if (this.DeliveryProvinceText == this.DeliveryCityText)
                {
                    if (this.DeliveryCityText != "请选择")
                    {
                        return this.DeliveryCityText;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    // Concatenating a null part adds nothing, so province null with city "B"
                    // yields "B".
                    return (this.DeliveryProvinceText != "请选择" ? this.DeliveryProvinceText : string.Empty) + (this.DeliveryCityText != "请选择" ? this.DeliveryCityText : string.Empty);
                }
            }
        }
        public DateTime? InquireDate
        {
            get { return _inquireDate; }
            set
            {
                _inquireDate = value;
                NotifyOfPropertyChange(() => InquireDate);
            }
        }

        public string BillTitle
        {
            get { return _billTitle; }
            set
            {
                _billTitle = value;
                NotifyOfPropertyChange(() => BillTitle);
            }
        }

        public LightBillInfo SuperiorInfo
        {
            get { return _superiorInfo; }
            set
            {
                _superiorInfo = value;
                NotifyOfPropertyChange(() => SuperiorInfo);
            }
        }

        /// <summary>
        /// Quote bills that answer this inquiry; SuperiorInfo points the other way, to the bill
        /// this one came from.
        /// </summary>
        public IList<QuoteBillInfo> SubordinateInfos
        {
            get { return _subordinateInfos; }
            set
            {
                _subordinateInfos = value;
                NotifyOfPropertyChange(() => SubordinateInfos);
            }
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProdName { get; set; }

        /// <summary>
        /// 客户商品编号
        /// </summary>
        public string ProdCustomNo { get; set; }
        /// <summary>
        /// 采购申请单编号
        /// </summary>
        public string FK_PURCHASE_REQUISITION_BILL_NO { get; set; }

        #region 构造方法
        /// <summary>
        /// Starts a bill dated today with empty lists. SupplierNos is set to empty rather than left
        /// null because AddSupplierInfo calls Split on it. Setting SupplierInfos here also builds
        /// UISupplierInfos.
        /// </summary>
        public static InquireBillInfo New()
        {
            return new InquireBillInfo
            {
                InquireDate = DateTime.Today,
                SupplierInfos = new List<SupplierInfoOfInquire>(),
                SupplierNos = string.Empty,
                AttachmentInfos = new List<AttachmentInfoOfBill>(),
                ProdInfos = new List<ProdInfoOfInquire>()
            };
        }

        /// <summary>
        /// Builds a new bill from an existing inquiry. The quote deadline and expected delivery
        /// date are carried over only when dateEnable is true; otherwise they are null. InquireDate
        /// stays at today from New, and suppliers, SupplierNos and SuperiorInfo are not copied.
        /// </summary>
        public static InquireBillInfo Copy(InquireBillInfo info, bool dateEnable = false)
        {
            var cpInfo = New();
            cpInfo.BillTitle = info.BillTitle;
            cpInfo.QuoteDeadlineDate = dateEnable ? info.QuoteDeadlineDate : null;
            cpInfo.ExpectDeliveryDate = dateEnable ? info.ExpectDeliveryDate : null;
            cpInfo.DeliveryProvinceCode = info.DeliveryProvinceCode;
            cpInfo.DeliveryProvinceText = info.DeliveryProvinceText;
            cpInfo.DeliveryCityCode = info.DeliveryCityCode;
            cpInfo.DeliveryCityText = info.DeliveryCityText;
            cpInfo.DeliveryMode = info.DeliveryMode;
            cpInfo.IsInvoiced = info.IsInvoiced;
            cpInfo.InvoiceType = info.InvoiceType;
            cpInfo.TaxRate = info.TaxRate;
            cpInfo.PaymentMode = info.PaymentMode;
            cpInfo.PaymentConvention = info.PaymentConvention;
            cpInfo.Remarks = info.Remarks;
            cpInfo.OurName = info.OurName;
            cpInfo.OurContacterName = info.OurContacterName;
            cpInfo.OurIsMr = info.OurIsMr;
            cpInfo.OurEmail = info.OurEmail;
            cpInfo.OurTelCountryNo = info.OurTelCountryNo;
            cpInfo.OurTelNo = info.OurTelNo;
            cpInfo.OurMobie = info.OurMobie;
            cpInfo.OurFaxCountryNo = info.OurFaxCountryNo;
            cpInfo.OurFaxNo = info.OurFaxNo;
            // Each attachment and product goes through its own Copy, so the new bill does not
            // share item objects with the source.
            if (info.AttachmentInfos != null)
            {
                cpInfo.AttachmentInfos = new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));
            }
            if (info.ProdInfos != null)
            {
                cpInfo.ProdInfos = new List<ProdInfoOfInquire>(info.ProdInfos.ToList().Select(ProdInfoOfInquire.Copy));
                // ProdNos is carried over only together with a non-null product list; otherwise it
                // keeps whatever value New left.
                if (info.ProdInfos != null) cpInfo.ProdNos = info.ProdNos;
            }

            return cpInfo;
        }

        /// <summary>
        /// Builds an inquiry from a purchase requisition, taking the given title, remarks, copied
        /// products and ProdNos. The requisition's delivery deadline becomes the expected delivery
        /// date. The requisition itself is stored as SuperiorInfo, so the new inquiry links back to
        /// its source.
        /// </summary>
        public static InquireBillInfo Copy(PurchaseRequisitionBillInfo info, string title)
        {
            var cpInfo = InquireBillInfo.New();
            if (!string.IsNullOrEmpty(title))
            {
                cpInfo.BillTitle = title;
            }
            else if (info.ProdInfos != null && info.ProdInfos.Count > 0)
            {
                // With no title given, the title is built from the first product name; a
                // requisition without product rows leaves the title unset.
                cpInfo.BillTitle = string.Format("采购{0}", info.ProdInfos[0].ProdName);
            }
            cpInfo.Remarks = info.Remarks;
            if (info.ProdInfos != null)
            {
                cpInfo.ProdInfos = new List<ProdInfoOfInquire>(info.ProdInfos.ToList().Select(ProdInfoOfInquire.Copy));
                if (info.ProdInfos != null) cpInfo.ProdNos = info.ProdNos;
            }
            cpInfo.ExpectDeliveryDate = info.DeliveryDeadlineDate;
            cpInfo.SuperiorInfo = info;
            return cpInfo;
        }
        /// <summary>
        /// The base copy runs first, even for a null info. After it, the delivery province and city
        /// are filled from our own address, but only when info is not null.
        /// </summary>
        public override void Copy(OurInfo info)
        {
            base.Copy(info);
            if(info!=null)
            {
                this.DeliveryProvinceCode = info.OurProvinceCode;
                this.DeliveryProvinceText = info.OurProvinceText;
                this.DeliveryCityCode = info.OurCityCode;
                this.DeliveryCityText = info.OurCityText;
            }
          
        }
        #endregion

        #region public method
        /// <summary>
        /// With insertIndex -1 a copy of the product is appended; any other value inserts the copy
        /// at that position. Only UIProdInfos changes here, and ProdInfos follows when
        /// ResetObservableCollection runs.
        /// </summary>
        public override void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            if (prodInfo == null) return;
            if (insertIndex == -1)
            {
                UIProdInfos.Add(ProdInfoOfInquire.Copy(prodInfo));
                return;
            }
            UIProdInfos.Insert(insertIndex, ProdInfoOfInquire.Copy(prodInfo));
        }

        /// <summary>
        /// Summarises the products as the first name plus the item count: a first product "Bolt"
        /// with 3 rows gives "Bolt等 3项". No products gives an empty string.
        /// </summary>
        public string ProdAbstract
        {
            get
            {
                if (this.ProdInfos == null || this.ProdInfos.Count == 0)
                    return string.Empty;
                return string.Format("{0}等 {1}项", this.ProdInfos[0].ProdName, this.ProdInfos.Count);
            }
        }

        /// <summary>
        /// Removes the item from the UI list only; ProdNos is rebuilt later by
        /// ResetObservableCollection.
        /// </summary>
        public override void RemoveProdInfo(ProdInfoOfInquire currentProdInfo)
        {
            if (currentProdInfo == null) return;
            UIProdInfos.Remove(currentProdInfo);
        }
        #endregion

        #region 询价单特有属性
        /// <summary>
        /// 报价截至日期
        /// </summary>
        public DateTime? QuoteDeadlineDate
        {
            get
            {
                return this._quoteDeadlineDate;
            }
            set
            {
                this._quoteDeadlineDate = value;
                NotifyOfPropertyChange(() => QuoteDeadlineDate);
            }
        }
        /// <summary>
        /// 期望交货日期
        /// </summary>
        public DateTime? ExpectDeliveryDate
        {
            get
            {
                return this._expectDeliveryDate;
            }
            set
            {
                this._expectDeliveryDate = value;
                NotifyOfPropertyChange(() => ExpectDeliveryDate);
            }
        }
        /// <summary>
        /// 交货地点且（省）
        /// </summary>
        public string DeliveryProvinceCode
        {
            get
            {
                return this._deliveryProvinceCode;
            }
            set
            {
                this._deliveryProvinceCode = value;
                NotifyOfPropertyChange(() => DeliveryProvinceCode);
            }
        }
        /// <summary>
        /// 交货地点且（省）
        /// </summary>
        public string DeliveryProvinceText
        {
            get
            {
                return this._deliveryProvinceText;
            }
            set
            {
                this._deliveryProvinceText = value;
                NotifyOfPropertyChange(() => DeliveryProvinceText);
            }
        }
        /// <summary>
        /// 交货地点（市）
        /// </summary>  
        public string DeliveryCityCode
        {
            get
            {
                return this._deliveryCityCode;
            }
            set
            {
                this._deliveryCityCode = value;
                NotifyOfPropertyChange(() => DeliveryCityCode);
            }
        }
        /// <summary>
        /// 交货地点（市）
        /// </summary>
        public string DeliveryCityText
        {
            get
            {
                return this._deliveryCityText;
            }
            set
            {
                this._deliveryCityText = value;
                NotifyOfPropertyChange(() => DeliveryCityText);
            }
        }
        /// <summary>
        /// 是否已开票
        /// </summary>
        public bool? IsInvoiced
        {
            get
            {
                return _isInvoiced;
            }
            set
            {
                _isInvoiced = value;
                NotifyOfPropertyChange(() => IsInvoiced);
            }
        }
        /// <summary>
        /// 税率
        /// </summary>
        public int? TaxRate
        {
            get
            {
                return this._taxRate;
            }
            set
            {
                this._taxRate = value;
                NotifyOfPropertyChange(() => TaxRate);
            }
        }

        /// <summary>
        /// 交货方式
        /// </summary>
        public string DeliveryMode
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
        public string PaymentMode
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
        public string PaymentConvention
        {
            get { return _paymentConvention; }
            set
            {
                _paymentConvention = value;
                NotifyOfPropertyChange(() => PaymentConvention);
            }
        }

        /// <summary>
        /// 发票类型
        /// </summary>
        public string InvoiceType
        {
            get { return _invoiceType; }
            set
            {
                _invoiceType = value;
                NotifyOfPropertyChange(() => InvoiceType);
            }
        }

        /// <summary>
        /// Backs SupplierCustomNo, which the mapper does not list, so it is not stored in
        /// BILL_INQUIRE.
        /// </summary>
        private string _supplierCustomNo;
        /// <summary>
        /// 供应商自定义编号
        /// </summary>
        public string SupplierCustomNo
        {
            get { return _supplierCustomNo; }
            set
            {
                _supplierCustomNo = value;
                NotifyOfPropertyChange(() => SupplierCustomNo);
            }
        }
        /// <summary>
        /// 联系人是否是先生
        /// </summary>
        public bool IsMr
        {
            get
            {
                return this._isMr;
            }
            set
            {
                this._isMr = value;
                NotifyOfPropertyChange(() => IsMr);
            }
        }
        /// <summary>
        /// 是否含税
        /// </summary>
        public bool? IsHaveTax
        {
            get
            {
                return _isHaveTax;
            }
            set
            {
                this._isHaveTax = value;
                NotifyOfPropertyChange(() => IsHaveTax);
            }
        }
        
        #endregion

        public string CompanyName
        {
            get
            {
                return this._companyName;
            }
            set
            {
                this._companyName = value;
                NotifyOfPropertyChange(() => CompanyName);
            }
        }

        /// <summary>
        /// After notifying, a non-null list is copied into a new ObservableCollection for
        /// UISupplierInfos. Later edits to one list therefore do not show in the other. A null
        /// value leaves UISupplierInfos as it was.
        /// </summary>
        public IList<SupplierInfoOfInquire> SupplierInfos
        {
            get
            {
                return this._supplierInfos;
            }
            set
            {
                this._supplierInfos = value;
                NotifyOfPropertyChange(() => SupplierInfos);
                if (this._supplierInfos == null) return;
                this.UISupplierInfos = new ObservableCollection<SupplierInfoOfInquire>(this._supplierInfos);
                NotifyOfPropertyChange(() => UISupplierInfos);
            }
        }

        /// <summary>
        /// Plain auto-property; the SupplierInfos setter raises its notification.
        /// </summary>
        public IList<SupplierInfoOfInquire> UISupplierInfos { get; set; }

        public string SupplierNos
        {
            get
            {
                return this._supplierNos;
            }
            set
            {
                this._supplierNos = value;
                NotifyOfPropertyChange(() => SupplierNos);
            }
        }

        /// <summary>
        /// Commits the UI lists back into the stored ones. SupplierInfos is cleared and refilled
        /// from UISupplierInfos, with emails trimmed on the way. This works because the two lists
        /// are separate instances made by the SupplierInfos setter. ProdNos is rebuilt from
        /// UIProdInfos: products "A1" and "B2" give ",A1,B2", then "A1,B2" after the trim. With no
        /// products ProdNos becomes empty. SupplierNos is not rebuilt here.
        /// </summary>
        public override void ResetObservableCollection()
        {
            this.SupplierInfos.Clear();
            foreach (var supplierInfo in this.UISupplierInfos)
            {
                if (supplierInfo.Email != null) supplierInfo.Email = supplierInfo.Email.Trim();
                this.SupplierInfos.Add(supplierInfo);
            }
            this.ProdInfos.Clear();
            ProdNos = string.Empty;
            foreach (var prodInfo in this.UIProdInfos)
            {
                this.ProdInfos.Add(prodInfo);
                ProdNos+=string.Format(",{0}", prodInfo.ProdNo);
            }
            ProdNos = ProdNos.TrimStart(',');
        }

        #region public method

        /// <summary>
        /// Adds a blank supplier row; SupplierNos is left unchanged because the row has no number
        /// yet.
        /// </summary>
        public void AddSupplierInfo()
        {
            this.UISupplierInfos.Add(SupplierInfoOfInquire.New());
        }

        /// <summary>
        /// Appends ",No" to SupplierNos unless the number is empty or already listed. Only a whole
        /// entry counts, so "12" is still added when ",123" is present.
        /// </summary>
        public void AddSupplierInfo(SupplierInfo supplierInfo, int insertIndex = -1)
        {
            if (supplierInfo == null) return;
            // Starting from the empty string set by New, the first add gives ",12", so SupplierNos
            // keeps a leading comma, unlike ProdNos. SupplierNos must be non-null here for Split
            // to run.
            if (!string.IsNullOrEmpty(supplierInfo.SupplierNo) && !SupplierNos.Split(',').Contains(supplierInfo.SupplierNo))
            {
                SupplierNos += string.Format(",{0}", supplierInfo.SupplierNo);
            }
            // With -1 a copy of the supplier is appended; any other index inserts the copy at that
            // position.
            if (insertIndex == -1)
            {
                UISupplierInfos.Add(SupplierInfoOfInquire.Copy(supplierInfo));
                return;
            }
            UISupplierInfos.Insert(insertIndex, SupplierInfoOfInquire.Copy(supplierInfo));
        }

        public void RemoveSupplierInfo(SupplierInfoOfInquire supplierInfoOfInquire)
        {
            // A number that is not listed leaves SupplierNos as it was, apart from trailing commas
            // being trimmed.
            if (supplierInfoOfInquire == null) return;
            // Removes the whole ",No" entry only. Example: ",12,123" minus 12 gives ",123".
            SupplierNos = (SupplierNos + ",").Replace(string.Format(",{0},", supplierInfoOfInquire.SupplierNo), ",").TrimEnd(',');
            UISupplierInfos.Remove(supplierInfoOfInquire);
        }

        /// <summary>
        /// The index is taken before removal so the new supplier lands in the old one's slot. If
        /// the old row is not in UISupplierInfos, IndexOf returns -1 and the new supplier is
        /// appended instead. The old number leaves SupplierNos before the new one is added.
        /// </summary>
        public void ReplaceSupplierInfo(SupplierInfoOfInquire supplierInfoOfInquire, SupplierInfo supplierInfo)
        {
            if (supplierInfoOfInquire == null || supplierInfo == null) return;
            var index = UISupplierInfos.IndexOf(supplierInfoOfInquire);
            RemoveSupplierInfo(supplierInfoOfInquire);
            AddSupplierInfo(supplierInfo, index);
        }
       
        #endregion

        /// <summary>
        /// Reads the committed SupplierInfos, not the UI list. It returns "已发送" when at least one
        /// supplier is stored and "未发送" otherwise, so UI edits show here only after
        /// ResetObservableCollection.
        /// </summary>
        public string SendStatus
        {
            get
            {
                if (this.SupplierInfos != null && this.SupplierInfos.Count > 0)
                {
                    return "已发送";
                }
                return "未发送";
            }
        }

        /// <summary>
        /// Stored in the IsPublished column; setting it raises a change notification like the other
        /// properties.
        /// </summary>
        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value;NotifyOfPropertyChange(()=>IsPublished); }
        }
    }
}
