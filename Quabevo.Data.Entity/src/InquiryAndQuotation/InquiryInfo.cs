/*
 * Models a purchase inquiry bill on top of the shared bill-with-products base. It adds the
 * inquiry's title, dates, delivery location, attachments, publication state and the quotations
 * received. Most properties store a value and raise a change notification. A few are computed from
 * others: the allowed deadline window, the formatted delivery address and the unread-quotation
 * flag. Three static factories fill the bill: New for a blank bill, Copy from a list row carrying
 * summary fields and comma-joined product names, and Copy from a detail response carrying full
 * products and attachments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo;
using Quabevo.Data.Entity.ProductInfo;

namespace Quabevo.Data.Entity.InquiryAndQuotation
{
    /// <summary>
    /// Product lines are ProdInfoOfInquiry entries held in the base's UIProdInfos collection.
    /// </summary>
    public class InquiryInfo : BillInfoWithProd<ProdInfoOfInquiry>
    {
        #region IndexNo

        private int _indexNo;
        public int IndexNo
        {
            get { return _indexNo; }
            set
            {
                _indexNo = value;
                NotifyOfPropertyChange(() => IndexNo);
            }
        }

        #endregion

        #region InquiryId

        private long _inquiryId;
        public long InquiryId
        {
            get { return _inquiryId; }
            set
            {
                _inquiryId = value;
                NotifyOfPropertyChange(() => InquiryId);
            }
        }

        #endregion

        #region AttachmentInfo

        /// <summary>
        /// Starts out null; only the detail-response Copy creates this collection.
        /// </summary>
        private ObservableCollection<AttachmentInfo> _attachmentInfo;

        /// <summary>
        /// 附件信息
        /// </summary>
        public ObservableCollection<AttachmentInfo> AttachmentInfos
        {
            get { return _attachmentInfo; }
            set
            {
                _attachmentInfo = value;
                NotifyOfPropertyChange(() => AttachmentInfos);
            }
        }

        #endregion

        #region BillTitle

        /// <summary>
        /// 单据标题
        /// </summary>
        private string billTitle;
        public string BillTitle
        {
            get { return billTitle; }
            set
            {
                billTitle = value;
                NotifyOfPropertyChange(() => BillTitle);
            }
        }

        #endregion

        #region InquireDate

        /// <summary>
        /// 询价日期
        /// </summary>
        private DateTime inquireDate;
        public DateTime InquireDate
        {
            get { return inquireDate; }
            set
            {
                inquireDate = value;
                NotifyOfPropertyChange(() => InquireDate);
            }
        }

        #endregion

        #region QuoteDeadlineDate

        /// <summary>
        /// 报价截至日
        /// </summary>
        private DateTime? quoteDeadlineDate;
        public DateTime? QuoteDeadlineDate
        {
            get { return quoteDeadlineDate; }
            set
            {
                quoteDeadlineDate = value;
                NotifyOfPropertyChange(() => QuoteDeadlineDate);
            }
        }

        /// <summary>
        /// Earliest allowed deadline, one day after the inquiry date, with the inquiry's time of
        /// day kept.
        /// </summary>
        public DateTime QuoteDeadlineStartDate
        {
            get
            {
                return InquireDate.AddDays(1);
            }
        }

        /// <summary>
        /// Latest allowed deadline, 181 days after the inquiry date, so the window runs from day 1
        /// to day 181 after inquiring.
        /// </summary>
        public DateTime QuoteDeadlineEndDate
        {
            get
            {
                return InquireDate.AddDays(180 + 1);
            }
        }

        #endregion

        /// <summary>
        /// 完整的送货地址
        /// </summary>
        public virtual string DeliveryFormatAddress=>(DeliveryProvinceText == DeliveryCityText
                ? DeliveryCityText != "请选择" ? DeliveryCityText : string.Empty
                : ((DeliveryProvinceText != "请选择" ? DeliveryProvinceText : string.Empty)
                   + ((DeliveryCityText != "请选择" ? DeliveryCityText : string.Empty))))
                + DeliveryAddress;

        #region Delivery

        #region DeliveryAddress

        /// <summary>
        /// 送货地址
        /// </summary>
        private string _deliveryaddress;
        /// <summary>
        /// Free-text street part. DeliveryFormatAddress appends it after the province and city
        /// text. A city equal to its province is written once, and the literal 请选择 counts as empty,
        /// so province "X", city "X" and address "Y" give "XY".
        /// </summary>
        public string DeliveryAddress
        {
            get
            {
                return _deliveryaddress;
            }
            set
            {
                _deliveryaddress = value;
                NotifyOfPropertyChange(() => this.DeliveryAddress);
            }
        }

        #endregion

        #region DeliveryProvinceCode

        /// <summary>
        /// 送货地址省代码
        /// </summary>
        private string _deliveryprovincecode;
        /// <summary>
        /// Both Copy factories fill the province and city codes but not their texts.
        /// DeliveryFormatAddress therefore only shows texts that are assigned separately.
        /// </summary>
        public string DeliveryProvinceCode
        {
            get { return _deliveryprovincecode; }
            set
            {
                _deliveryprovincecode = value;
                NotifyOfPropertyChange(() => DeliveryProvinceCode);
            }
        }

        #endregion

        #region DeliveryProvinceText

        /// <summary>
        /// 送货地址省文本
        /// </summary>
        private string _deliveryprovincetext;
        public string DeliveryProvinceText
        {
            get { return _deliveryprovincetext; }
            set
            {
                _deliveryprovincetext = value;
                NotifyOfPropertyChange(() => DeliveryProvinceText);
            }
        }

        #endregion

        #region DeliveryCityCode

        /// <summary>
        /// 送货地址地区代码
        /// </summary>
        private string _deliverycitycode;
        public string DeliveryCityCode
        {
            get { return _deliverycitycode; }
            set
            {
                _deliverycitycode = value;
                NotifyOfPropertyChange(() => DeliveryCityCode);
            }
        }

        #endregion

        #region DeliveryCityText

        /// <summary>
        /// 送货地址地区文本
        /// </summary>
        private string _deliverycitytext;
        public string DeliveryCityText
        {
            get { return _deliverycitytext; }
            set
            {
                _deliverycitytext = value;
                NotifyOfPropertyChange(() => DeliveryCityText);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// 收货人地址 
        /// </summary>
        public string ReceiverDetailAdress { get; set; }

        #region IsPublished

        /// <summary>
        /// 是否已经发布
        /// </summary>
        private bool isPublished;
        public bool IsPublished
        {
            get { return isPublished; }
            set
            {
                isPublished = value;
                NotifyOfPropertyChange(() => IsPublished);
            }
        }

        #endregion

        #region QuotationNums

        /// <summary>
        /// 报价单数量
        /// </summary>
        private int _quotationNums;
        /// <summary>
        /// A stored count, filled from the list row. It is not recomputed from SubordinateInfos,
        /// even though that setter raises its notification.
        /// </summary>
        public int QuotationNums
        {
            get
            {
                return _quotationNums;
            }
            set
            {
                _quotationNums = value;
                NotifyOfPropertyChange(() => QuotationNums);
            }
        }

        #endregion


        #region SubordinateInfos

        /// <summary>
        /// 报价单信息
        /// </summary>
        private IList<QuotationInfo> _subordinateInfos;

        public IList<QuotationInfo> SubordinateInfos
        {
            get
            {
                return _subordinateInfos;
            }
            set
            {
                // Replacing the list also refreshes bindings on QuotationNums and
                // HasUnReadQuotation, which reads it. Adding to or removing from the same list
                // raises none of these notifications.
                _subordinateInfos = value;
                NotifyOfPropertyChange(() => SubordinateInfos);
                NotifyOfPropertyChange(() => QuotationNums);
                NotifyOfPropertyChange(() => HasUnReadQuotation);
            }
        }

        #endregion


        #region HasUnReadQuotation

        /// <summary>
        /// Set only by the list-row Copy, and read only while SubordinateInfos is null.
        /// </summary>
        private bool _hasUnReadQuotation;

        /// <summary>
        /// 是否有未读报价
        /// </summary>
        public bool HasUnReadQuotation
        {
            get
            {
                // With no quotation list loaded, the flag copied from a list row is returned. Once
                // a list is set, the result is true when any quotation has HasRead false, and an
                // empty list gives false.
                return (SubordinateInfos == null ? _hasUnReadQuotation : SubordinateInfos.Any(x => !x.HasRead));
            }
        }

        #endregion

        public static InquiryInfo New()
        {
            // The 14-day default deadline falls inside the 1-to-181-day window given by
            // QuoteDeadlineStartDate and QuoteDeadlineEndDate.
            return new InquiryInfo()
            {
                InquireDate = DateTime.Now,
                QuoteDeadlineDate = DateTime.Now.AddDays(14),
                UIProdInfos = new ObservableCollection<ProdInfoOfInquiry>(),
                ProdNos = string.Empty
            };
        }

        public static InquiryInfo Copy(QuabevoListInquiryInfo info)
        {
            // The unread flag goes straight into the private field because HasUnReadQuotation has
            // no setter. QuotationNums is the count reported by the row, not derived from any
            // quotation list.
            var inquiryInfo = new InquiryInfo
            {
                IndexNo = info.IndexNo,
                InquiryId = info.InquiryId,
                BillTitle = info.BillTitle,
                InquireDate = info.InquiryDate,
                QuoteDeadlineDate = info.QuoteDeadlineDate,
                QuotationNums = info.QuotationNums,
                DeliveryProvinceCode = info.DeliveryProvinceCode,
                DeliveryCityCode = info.DeliveryCityCode,
                OurContacterName = info.OurContacterName,
                _hasUnReadQuotation = info.HasUnreadQuotation,
                UIProdInfos = new ObservableCollection<ProdInfoOfInquiry>(),
                ProdNos = string.Empty
            };

            // Product names arrive as one comma-joined string and become name-only product
            // entries. Empty pieces are skipped, so "a,,b" gives two entries. A null or empty
            // string leaves the collection empty.
            if (info.ProdNames.IsNotNullOrEmpty())
            {
                var strs = info.ProdNames.Split(',');
                foreach (var strSingle in strs)
                {
                    if (strSingle.IsNotNullOrEmpty())
                    {
                        var prodInfo = new ProdInfoOfInquiry
                                                    {
                                                        ProdName = strSingle
                                                    };
                        inquiryInfo.UIProdInfos.Add(prodInfo);
                    }
                }
            }
            return inquiryInfo;
        }

        public static InquiryInfo Copy(QuabevoDetailInquireResponseInfo info)
        {
            InquiryInfo inquiryInfo = null;
            // A null response yields null rather than an empty bill.
            if (info != null)
            {
                // Unlike the list-row Copy, IndexNo, QuotationNums and the unread flag stay at
                // their defaults. Remarks, our name, our phone number and an empty attachment
                // collection are filled in.
                inquiryInfo = new InquiryInfo
                    {
                        InquiryId = info.InquiryId,
                        BillTitle = info.BillTitle,
                        InquireDate = info.InquiryDate,
                        QuoteDeadlineDate = info.QuoteDeadlineDate,
                        DeliveryProvinceCode = info.DeliveryProvinceCode,
                        DeliveryCityCode = info.DeliveryCityCode,
                        Remarks = info.Remarks,
                        OurName = info.OurName,
                        OurContacterName = info.OurContacterName,
                        OurTelNo = info.OurTelNo,
                        UIProdInfos = new ObservableCollection<ProdInfoOfInquiry>(),
                        ProdNos = string.Empty,
                        AttachmentInfos = new ObservableCollection<AttachmentInfo>()
                    };
                //选中产品
                foreach (var prodInfo in info.Products)
                {
                    // Each product is converted by ProdInfoOfInquiry.Copy, in response order.
                    var infoUIProdInfos = ProdInfoOfInquiry.Copy(prodInfo);
                    inquiryInfo.UIProdInfos.Add(infoUIProdInfos);
                }
                //附件
                foreach (var attachmentInfo in info.AttachmentInfos)
                {
                    // AttachmentInfo.Copy leaves each attachment's path and bill id unset.
                    var attachmentInfoEntity = AttachmentInfo.Copy(attachmentInfo);
                    inquiryInfo.AttachmentInfos.Add(attachmentInfoEntity);
                }
                // Assigning a new collection holding the same items passes the filled products
                // through the UIProdInfos setter again, after every item has been added.
                inquiryInfo.UIProdInfos =
                    new ObservableCollection<ProdInfoOfInquiry>(inquiryInfo.UIProdInfos);
            }

            return inquiryInfo;
        }
    }
}
