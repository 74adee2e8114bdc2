/*
 * Builds and carries a supplier's quotation against an inquiry, as an observable bill whose
 * product lines are ProdInfoOfQuotation items. New makes an empty quotation dated today. The three
 * Copy overloads fill a quotation from different sources: from an inquiry, taking its product
 * lines; from a row of a quotation list, as a summary with no lines; and from a full quotation
 * detail response, which rebuilds lines, totals and attachments. Most setters report their change
 * through NotifyOfPropertyChange.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo;
using Quabevo.Data.Entity.ProductInfo;
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.InquiryAndQuotation
{
	public class QuotationInfo:BillInfoWithProd<ProdInfoOfQuotation>
	{
		private int _indexNo;
		private long _superiorInquiryId;
		private long _quotationId;
		private string _supplierUserId;
		private string _supplierMemberId;
		private string _fk_inquire_bill_no;
		private DateTime _quoteDate;
		private bool _isSupplierSaved;
		private DateTime? _priceExpiryDate;
		private bool _hasRead;
		private ObservableCollection<AttachmentInfo> _attachmentInfo;
		private string _taxFlag;
		private decimal? _taxRate;
		private bool _hasFreight;

		public int IndexNo
		{
			get { return _indexNo; }
			set
			{
				_indexNo = value;
				NotifyOfPropertyChange(() => IndexNo);
			}
		}

		public long SuperiorInquiryId
		{
			get
			{
				return _superiorInquiryId;
			}
			set
			{
				_superiorInquiryId = value;
				NotifyOfPropertyChange(() => SuperiorInquiryId);
			}
		}

		public long QuotationId
		{
			get
			{
				return _quotationId;
			}
			set
			{
				_quotationId = value;
				NotifyOfPropertyChange(() => QuotationId);
			}
		}

		public string SupplierUserId
		{
			get { return _supplierUserId; }
			set
			{
				_supplierUserId = value;
				NotifyOfPropertyChange(() => SupplierUserId);
			}
		}

		public string SupplierMemberId
		{
			get { return _supplierMemberId; }
			set
			{
				_supplierMemberId = value;
				NotifyOfPropertyChange(() => SupplierMemberId);
			}
		}

		public string FK_INQUIRE_BILL_NO
		{
			get { return _fk_inquire_bill_no; }
			set
			{
				_fk_inquire_bill_no = value;
				NotifyOfPropertyChange(() => FK_INQUIRE_BILL_NO);
			}
		}

		public DateTime QuoteDate
		{
			get { return _quoteDate; }
			set
			{
				_quoteDate = value;
				NotifyOfPropertyChange(() => QuoteDate);
			}
		}

		public bool IsSupplierSaved
		{
			get { return _isSupplierSaved; }
			set
			{
				_isSupplierSaved = value;
				NotifyOfPropertyChange(() => IsSupplierSaved);
			}
		}

		public DateTime? PriceExpiryDate
		{
			get { return _priceExpiryDate; }
			set
			{
				_priceExpiryDate = value;
				NotifyOfPropertyChange(() => PriceExpiryDate);
			}
		}

		//对方是否已经看过
		public bool HasRead
		{
			get { return _hasRead; }
			set
			{
				_hasRead = value;
				NotifyOfPropertyChange(() => HasRead);
			}
		}

		/// <summary>
		/// 附件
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

		/// <summary>
		/// 含税标志：0-不含税,1-含税
		/// </summary>
		public string TaxFlag
		{
			get { return _taxFlag; }
			set
			{
				_taxFlag = value;
				NotifyOfPropertyChange(() => TaxFlag);
			}
		}

		/// <summary>
		/// 税率：0%-100%,小数形式
		/// </summary>
		public decimal? TaxRate
		{
			get { return _taxRate; }
			set
			{
				_taxRate = value;
				NotifyOfPropertyChange(() => TaxRate);
			}
		}

		/// <summary>是否含运费：0-不含 1-含</summary>
		public bool HasFreight
		{
			get { return _hasFreight; }
			set
			{
				_hasFreight = value;
				NotifyOfPropertyChange(() => HasFreight);
			}
		}

		private LightBillInfo _superiorInfo;

		/// <summary>
		/// Links back to the bill this quotation answers. Copy(InquiryInfo, ...) stores the inquiry
		/// object itself here, not a copy, and this setter reports no change.
		/// </summary>
		public LightBillInfo SuperiorInfo
		{
			get { return _superiorInfo; }
			set {
				_superiorInfo = value;
			}
		}

		/// <summary>
		/// Returns a fresh instance on each call, with QuoteDate set to today at midnight and an
		/// empty, non-null product collection, so lines can be added straight away.
		/// </summary>
		public static QuotationInfo New()
		{
			QuotationInfo info = new QuotationInfo()
			{
				QuoteDate = DateTime.Today,
				UIProdInfos = new ObservableCollection<ProdInfoOfQuotation>()
			};
			return info;

		}

		/// <summary>
		/// Fills modify in place and returns that same object, or a new quotation from New when
		/// modify is null. The inquiry's product lines replace any lines modify already had, each
		/// passed through ProdInfoOfQuotation.Copy into a new collection. If the inquiry has no
		/// line collection, modify keeps its own lines and ProdNos.
		/// </summary>
		public static QuotationInfo Copy(InquiryInfo info, QuotationInfo modify)
		{
			var result = modify;
			if (modify == null)
			{
				result = New();
			}
			result.SuperiorInfo = info;
			if (info.UIProdInfos != null)
			{
				result.UIProdInfos = new ObservableCollection<ProdInfoOfQuotation>(info.UIProdInfos.ToList().Select(ProdInfoOfQuotation.Copy));
				if (info.UIProdInfos != null) result.ProdNos = info.ProdNos;
			}

			return result;
		}

		/// <summary>
		/// Builds a list-row summary: header fields plus the list's TotalPrice converted to decimal
		/// as AggregateAmount. The line collection stays empty, so that total is not recomputed
		/// from lines. SuperiorInquiryId is left at 0.
		/// </summary>
		public static QuotationInfo Copy(QuabevoListQuotationInfo info)
		{
			var result = new QuotationInfo
			{
				IndexNo = info.IndexNo,
				QuotationId = info.QuotationId,
				QuoteDate = info.QuoteDate,
				SupplierName = info.ComName,
				AggregateAmount = info.TotalPrice.SafelyConvertTo<decimal>(),//报价单列表总价额.分别对应其产品总价额
				PriceExpiryDate = info.QuoteDeadlineDate,
				HasRead = info.HasRead,
				UIProdInfos = new ObservableCollection<ProdInfoOfQuotation>(),
				ProdNos = string.Empty
			};
			return result;
		}
		/// <summary>
		/// Returns null for a null response. Otherwise it maps the detail header, then rebuilds
		/// each product line and each attachment in the response's order.
		/// </summary>
		public static QuotationInfo Copy(QuabevoDetailQuotationResponseInfo info)
		{
			if (info == null)
			{
				return null;
			}
			// The phone joins country code and company phone with no separator, then adds a space
			// and the mobile number; for example, "86", "5550199" and "5550100" give "865550199
			// 5550100". A null part formats as empty.
			var result = new QuotationInfo
			{
				HasRead = info.HasRead,
				SuperiorInquiryId = info.InquiryId,
				QuotationId = info.QuotationId,
				QuoteDate = info.QuoteDate,
				SupplierUserId = info.UserId,
				SupplierMemberId = info.MemberId,
				SupplierName = info.ComName,
				SupplierContacterName = info.UserName,
				SupplierTelNo = string.Format("{0}{1} {2}", info.TelCountryNo, info.ComTel, info.Mobile),
				Email = info.Email,
				Remarks = info.QuotationDesc,
				TaxRate = info.TaxRate,
				TaxFlag = info.TaxFlag,
				HasFreight = info.HasFreight,
				UIProdInfos = new ObservableCollection<ProdInfoOfQuotation>(),
				ProdNos = string.Empty,
				AttachmentInfos = new ObservableCollection<AttachmentInfo>(),
			};

			foreach (var prodInfoOfQuabevoQuote in info.ProdInfos)
			{
				// DescItem and Remarks both take the line's Remarks text.
				var prodInfoOfQuote = new ProdInfoOfQuotation
				{
					QuabevoProdId = prodInfoOfQuabevoQuote.QuabevoProdId,
					ProdName = prodInfoOfQuabevoQuote.ProdName,
					DescItem = prodInfoOfQuabevoQuote.Remarks,
					Remarks = prodInfoOfQuabevoQuote.Remarks,
					UnitPrice = prodInfoOfQuabevoQuote.UnitPrice.SafelyConvertTo<decimal>(),
					Unit = prodInfoOfQuabevoQuote.UnitText,
					PriceExpiryDate = prodInfoOfQuabevoQuote.EffectiveTime,
					Quantity = prodInfoOfQuabevoQuote.Quantity,
					ShipDate = prodInfoOfQuabevoQuote.ShipDate
				};
				// Amount is quantity times unit price, with a missing quantity counted as 0; for
				// example, quantity 3 at 2.50 gives 7.50. Amount is set before the line is added,
				// and each finished amount is then summed into the header's AggregateAmount.
				prodInfoOfQuote.Amount = prodInfoOfQuote.Quantity.GetValueOrDefault() * prodInfoOfQuote.UnitPrice.Value;
				result.UIProdInfos.Add(prodInfoOfQuote);
				result.AggregateAmount += prodInfoOfQuote.Amount;
			}
			foreach (var attachmentInfo in info.AttachmentInfos)
			{
				// Each attachment is converted by AttachmentInfo.Copy into the list that the
				// initializer created empty.
				var tempAttachmentInfo = AttachmentInfo.Copy(attachmentInfo);
				result.AttachmentInfos.Add(tempAttachmentInfo);
			}
			
			return result;
		}
	}
}
