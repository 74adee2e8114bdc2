/*
 * Builds a side-by-side comparison of the supplier quotes received for one inquiry bill. From that
 * grid the user can hide quotes, open a supplier, start a purchase order from one quote, or export
 * the grid into an Excel template. LoadNewInfo fetches the chosen inquiry and its quotes, and
 * HandlePageData then clears and refills a set of parallel collections: position i in each belongs
 * to the i-th quote by quote date, and each BindingProdInfo holds one entry per quote for its
 * product row. HandlePageData also marks unread quotes as read and flags the lowest unit prices
 * and totals. The chosen inquiry is kept in _anotherInfo, set from the selection list opened by
 * CopyFromSuperiorBill, and every reload starts from it. ExportToExcel reads the same collections
 * by quote position, so they must keep one shared order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Common;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.InquireBill;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using NPOI.SS.UserModel;
using Quabevo.View.Interface.QuoteBill;
using System.Windows;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.View.InquireBill.ViewModels {
    /// <summary>
    /// CurrentInfo is the inquiry being compared, and its SubordinateInfos list holds the quotes
    /// shown as columns; hiding a quote removes it from that in-memory list only.
    /// </summary>
    internal class CompareQuotaionViewModel : BillDetailViewModel<InquireBillInfo>, ICompareQuotaionViewModel {

        #region 属性

        /// <summary>
        /// Cleared by the first ChildViewLoaded call that finds inquiries, so the selection list
        /// opens by itself at most once.
        /// </summary>
        bool _isFirstOpen = true;
        /// <summary>
        /// Backing value for Count: the number of quotes loaded for the inquiry before any are
        /// hidden.
        /// </summary>
        public int _count;

        /// <summary>
        /// HeaderColunms has one entry per shown quote, so hiding is offered only while more than
        /// two quotes remain, which leaves at least two to compare.
        /// </summary>
        public bool ShowHideBtn {
            get {
                return HeaderColunms.Count > 2;
            }
        }

        /// <summary>
        /// HideWithHeader shrinks HeaderColunms but leaves Count alone, so this turns true once any
        /// quote is hidden; a reload through LoadNewInfo sets them equal again.
        /// </summary>
        public bool ShowAllBtn {
            get {
                return HeaderColunms.Count != Count;
            }
        }

        public int Count {
            get {
                return _count;
            }
            set {
                _count = value;
                NotifyOfPropertyChange(() => Count);
            }
        }

        private bool _isEmpty;
        /// <summary>
        /// Set to true by ChildViewLoaded when no inquiry has been chosen and no selection list is
        /// opened.
        /// </summary>
        public bool IsEmpty {
            get {
                return _isEmpty;
            }
            set {
                _isEmpty = value;
                NotifyOfPropertyChange(() => IsEmpty);
            }
        }

        /// <summary>
        /// This flag and IsHideEmptyRow are both reset to false in CopyFromSuperiorBill each time a
        /// new inquiry is about to be chosen.
        /// </summary>
        private bool _isHideSameRow;
        public bool IsHideSameRow {
            get {
                return _isHideSameRow;
            }
            set {
                _isHideSameRow = value;
                NotifyOfPropertyChange(() => IsHideSameRow);
            }
        }

        private bool _isHideEmptyRow;
        public bool IsHideEmptyRow {
            get {
                return _isHideEmptyRow;
            }
            set {
                _isHideEmptyRow = value;
                NotifyOfPropertyChange(() => IsHideEmptyRow);
            }
        }

        /// <summary>
        /// Returns an empty string before any inquiry is loaded; otherwise the bill number and bill
        /// title joined by one space.
        /// </summary>
        public string BillTitle {
            get {
                if (CurrentInfo == null) return string.Empty;
                return string.Format("{0} {1}", CurrentInfo.BillNo, CurrentInfo.BillTitle);
            }
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        public override string InfoNo {
            // Returns a fixed label instead of a bill number, because this page has no bill number
            // of its own.
            get {
                return "对比报价";
            }
        }

        #endregion

        #region Service

        /// <summary>
        /// The inquire service loads inquiries and supplies their mirrors; the quote service loads
        /// quotes, marks them read and supplies quote mirrors.
        /// </summary>
        private IInquireService _inquireService;
        private IQuoteService _quoteService;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public CompareQuotaionViewModel(IInquireService inquireService, IQuoteService quoteService) {
            //初始化Service
            _inquireService = inquireService;
            _quoteService = quoteService;

            // Each collection is created once here and only cleared and refilled afterwards, so
            // the views stay bound to the same instances; NotifyPageData raises the change events
            // after each refill.
            HeaderColunms = new ObservableCollection<BindingHeader>();
            BindingProdInfo = new ObservableCollection<BindingProdInfo>();
            Amount = new ObservableCollection<string>();
            AmountBack = new ObservableCollection<decimal>();
            AmountFlag = new ObservableCollection<bool>();
            QuoteDesc = new ObservableCollection<string>();
            Attachments = new ObservableCollection<ObservableCollection<AttachmentInfoOfBill>>();
            QuoteDate = new ObservableCollection<string>();
            ProvinceTextAndCityText = new ObservableCollection<string>();
            BusinessAddress = new ObservableCollection<string>();
            MainProducts = new ObservableCollection<string>();
            MainIndustry = new ObservableCollection<string>();
            ManagingMode = new ObservableCollection<string>();
            Employees = new ObservableCollection<string>();
            Turnover = new ObservableCollection<string>();
            CompanyType = new ObservableCollection<string>();
            RegisteredCapital = new ObservableCollection<string>();
            BusinessDeadline = new ObservableCollection<string>();
            BusinessModeText = new ObservableCollection<string>();
            EstablishDate = new ObservableCollection<string>();
            InspectionRecord = new ObservableCollection<string>();
            Approve = new ObservableCollection<string>();
            Legalize = new ObservableCollection<string>();
            ContacterName = new ObservableCollection<string>();
            ContacterPhone = new ObservableCollection<string>();
            ContacterMobile = new ObservableCollection<string>();
            ContacterFax = new ObservableCollection<string>();
            ContacterMail = new ObservableCollection<string>();
        }

        #region 数据绑定

        /// <summary>
        /// 表头数据列表   供应商
        /// </summary>
        public ObservableCollection<BindingHeader> HeaderColunms {
            get;
            set;
        }

        /// <summary>
        /// 物品报价列表  列名---->采购物品
        /// </summary>
        public ObservableCollection<BindingProdInfo> BindingProdInfo {
            get;
            set;
        }

        /// <summary>
        /// 合计,已经添加货币符号
        /// </summary>
        public ObservableCollection<string> Amount {
            get;
            set;
        }

        /// <summary>
        /// 合计，不带货币符号
        /// </summary>
        public ObservableCollection<decimal> AmountBack
        {
            get;
            set;
        }

        /// <summary>
        /// 备注
        /// </summary>
        public ObservableCollection<string> QuoteDesc {
            get;
            set;
        }

        /// <summary>
        /// 报价资料
        /// </summary>
        public ObservableCollection<ObservableCollection<AttachmentInfoOfBill>> Attachments {
            get;
            set;
        }

        /// <summary>
        /// 报价日期
        /// </summary>
        public ObservableCollection<string> QuoteDate {
            get;
            set;
        }

        /// <summary>
        /// 实际详细地址  省市
        /// </summary>
        public ObservableCollection<string> ProvinceTextAndCityText {
            get;
            set;
        }

        /// <summary>
        /// 实际详细地址  业务地址
        /// </summary>
        public ObservableCollection<string> BusinessAddress
        {
            get;
            set;
        }

        /// <summary>
        /// 主营产品
        /// </summary>
        public ObservableCollection<string> MainProducts
        {
            get;
            set;
        }

        /// <summary>
        /// 主营行业
        /// </summary>
        public ObservableCollection<string> MainIndustry
        {
            get;
            set;
        }

        /// <summary>
        /// 经营模式
        /// </summary>
        public ObservableCollection<string> ManagingMode
        {
            get;
            set;
        }

        /// <summary>
        /// 从业人数
        /// </summary>
        public ObservableCollection<string> Employees
        {
            get;
            set;
        }

        /// <summary>
        /// 年营业额
        /// </summary>
        public ObservableCollection<string> Turnover
        {
            get;
            set;
        }

        /// <summary>
        /// 公司类型
        /// </summary>
        public ObservableCollection<string> CompanyType
        {
            get;
            set;
        }

        /// <summary>
        /// 注册资本
        /// </summary>
        public ObservableCollection<string> RegisteredCapital
        {
            get;
            set;
        }

        /// <summary>
        /// 营业期限
        /// </summary>
        public ObservableCollection<string> BusinessDeadline
        {
            get;
            set;
        }

        /// <summary>
        /// 经营方式
        /// </summary>
        public ObservableCollection<string> BusinessModeText
        {
            get;
            set;
        }

        /// <summary>
        /// 成立日期
        /// </summary>
        public ObservableCollection<string> EstablishDate
        {
            get;
            set;
        }

        /// <summary>
        /// 年检记录
        /// </summary>
        public ObservableCollection<string> InspectionRecord
        {
            get;
            set;
        }

        /// <summary>
        /// 认证
        /// </summary>
        public ObservableCollection<string> Approve
        {
            get;
            set;
        }

        /// <summary>
        /// 法人
        /// </summary>
        public ObservableCollection<string> Legalize
        {
            get;
            set;
        }

        /// <summary>
        /// 联系人
        /// </summary>
        public ObservableCollection<string> ContacterName
        {
            get;
            set;
        }

        /// <summary>
        /// 电话
        /// </summary>
        public ObservableCollection<string> ContacterPhone
        {
            get;
            set;
        }
        /// <summary>
        /// 手机
        /// </summary>
        public ObservableCollection<string> ContacterMobile
        {
            get;
            set;
        }

        /// <summary>
        /// 传真
        /// </summary>
        public ObservableCollection<string> ContacterFax
        {
            get;
            set;
        }

        /// <summary>
        /// 邮箱
        /// </summary>
        public ObservableCollection<string> ContacterMail
        {
            get;
            set;
        }

        /// <summary>
        /// 最低价格标示
        /// </summary>
        public ObservableCollection<bool> AmountFlag
        {
            get;
            set;
        }
        #endregion

        #region 初始化

        /// <summary>
        /// Left empty, so nothing is loaded on activation; data arrives through LoadNewInfo.
        /// </summary>
        protected override void OnInitialize() {
        }

        /// <summary>
        /// 加载待查看的单据
        /// </summary>
        public override void LoadNewInfo() {
            // Nothing is loaded until an inquiry has been put into _anotherInfo, for example by
            // the CopyFromSuperiorBill selection callback.
            if (_anotherInfo == null) return;
            if (_anotherInfo is InquireBillInfo) {
                // CurrentInfo is replaced with the inquire service's mirror of the chosen inquiry.
                CurrentInfo = _inquireService.GetMirror(_anotherInfo as InquireBillInfo, true);
                // The quote list is fetched again by bill number, so quotes hidden earlier through
                // HideWithHeader come back on every reload.
                CurrentInfo.SubordinateInfos = _quoteService.GetCompareQuotesByInquireBillNo(CurrentInfo.BillNo);
                // Count records the full number of quotes before any hiding; ShowAllBtn and the
                // export header depend on it.
                Count = CurrentInfo.SubordinateInfos.Count;
                HandlePageData();
            }
        }

        /// <summary>
        /// Every opener shows this page read-only with the inquiry to compare, so it is loaded here.
        /// </summary>
        public override void LoadReadOnlyInfo(object info) {
            // The info argument is not used; the page reloads from _anotherInfo, which must
            // already be set.
            LoadNewInfo();
        }
        #endregion

        #region 加载数据

        /// <summary>
        /// 加载数据
        /// </summary>
        public void NotifyPageData() {
            // Raised even though the collection instances have not changed, so bindings re-read
            // them after HandlePageData refills them.
            NotifyOfPropertyChange(() => HeaderColunms);
            NotifyOfPropertyChange(() => Amount);
            NotifyOfPropertyChange(() => AmountFlag);
            NotifyOfPropertyChange(() => QuoteDesc);
            NotifyOfPropertyChange(() => Attachments);
            NotifyOfPropertyChange(() => QuoteDate);
            NotifyOfPropertyChange(() => ProvinceTextAndCityText);
            NotifyOfPropertyChange(() => BusinessAddress);
            NotifyOfPropertyChange(() => MainProducts);
            NotifyOfPropertyChange(() => MainIndustry);
            NotifyOfPropertyChange(() => ManagingMode);
            NotifyOfPropertyChange(() => Employees);
            NotifyOfPropertyChange(() => Turnover);
            NotifyOfPropertyChange(() => CompanyType);
            NotifyOfPropertyChange(() => RegisteredCapital);
            NotifyOfPropertyChange(() => BusinessDeadline);
            NotifyOfPropertyChange(() => BusinessModeText);
            NotifyOfPropertyChange(() => EstablishDate);
            NotifyOfPropertyChange(() => InspectionRecord);
            NotifyOfPropertyChange(() => Approve);
            NotifyOfPropertyChange(() => Legalize);
            NotifyOfPropertyChange(() => ContacterName);
            NotifyOfPropertyChange(() => ContacterPhone);
            NotifyOfPropertyChange(() => ContacterMobile);
            NotifyOfPropertyChange(() => ContacterFax);
            NotifyOfPropertyChange(() => ContacterMail);
            NotifyOfPropertyChange(() => ContacterMail);
            // ShowHideBtn and ShowAllBtn are computed from HeaderColunms and Count, so their
            // change events must follow every rebuild.
            NotifyOfPropertyChange(() => ShowHideBtn);
            NotifyOfPropertyChange(() => ShowAllBtn);
            NotifyOfPropertyChange(() => Count);
            NotifyOfPropertyChange(() => BillTitle);
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearPageData() {
            // Empties every per-quote collection, including the product rows, so a rebuild starts
            // from nothing; product check marks are lost because new BindingProdInfo objects are
            // created afterwards.
            HeaderColunms.Clear();
            BindingProdInfo.Clear();
            Amount.Clear();
            AmountBack.Clear();
            AmountFlag.Clear();
            QuoteDesc.Clear();
            Attachments.Clear();
            QuoteDate.Clear();
            ProvinceTextAndCityText.Clear();
            BusinessAddress.Clear();
            MainProducts.Clear();
            MainIndustry.Clear();
            ManagingMode.Clear();
            Employees.Clear();
            Turnover.Clear();
            CompanyType.Clear();
            RegisteredCapital.Clear();
            BusinessDeadline.Clear();
            BusinessModeText.Clear();
            EstablishDate.Clear();
            InspectionRecord.Clear();
            Approve.Clear();
            Legalize.Clear();
            ContacterName.Clear();
            ContacterPhone.Clear();
            ContacterMobile.Clear();
            ContacterFax.Clear();
            ContacterMail.Clear();
        }

        /// <summary>
        /// 处理显示数据
        /// </summary>
        public void HandlePageData() {

            // Clearing first keeps the parallel collections aligned: each rebuild appends exactly
            // one entry per quote.
            ClearPageData();

            // With no quotes, every collection stays empty, but NotifyPageData still runs at the
            // end so the view shows the empty state.
            if (CurrentInfo.SubordinateInfos != null && CurrentInfo.SubordinateInfos.Count > 0) {
                int index = 1;
                // One product row is created for each inquiry product, labelled from 1 upward; its
                // per-quote lists start empty and gain one entry per quote in the loop below.
                foreach (ProdInfoOfInquire item in CurrentInfo.ProdInfos) {
                    var bindprod = new BindingProdInfo() {
                        ProdNo = item.ProdNo,
                        ProdName = item.ProdName,
                        Count = item.Quantity.HasValue ? item.Quantity.ToString() : "0",
                        ProdUnit = item.Unit,
                        Index = "物品" + index + "：",
                        Amount = new ObservableCollection<string>(),
                        ItemDesc = new ObservableCollection<string>(),
                        Remarks = new ObservableCollection<string>(),
                        UnitPrice = new ObservableCollection<string>(),
                        UnitPriceBack=new ObservableCollection<decimal>(),
                        UnitPriceFlag= new ObservableCollection<bool>(),
                        DeliveryDays = new ObservableCollection<string>(),
                        PriceExpiryDate = new ObservableCollection<string>(),
                        Quantity = new ObservableCollection<string>(),
                        Unit = new ObservableCollection<string>()
                    };
                    BindingProdInfo.Add(bindprod);
                    index++;
                }
                // Ordering by QuoteDate ascending fixes the column order; index i in
                // HeaderColunms, Amount, AmountBack and the supplier lists all refer to the same
                // quote.
                var quoteBills = CurrentInfo.SubordinateInfos.OrderBy(p => p.QuoteDate);
                decimal amount;
                foreach (QuoteBillInfo quote in quoteBills) {
                    // Viewing the comparison marks each unread quote as read and saves it at once;
                    // quotes already read are not written again.
                    if (!quote.HasRead) {
                        quote.HasRead = true;
                        _quoteService.UpdateMainBillInfo(quote);
                    }

                    // The header stores the quote Id in Index, which HideWithHeader,
                    // OrderWithHeader and ReadQuoteBill use to find the quote again.
                    HeaderColunms.Add(new BindingHeader() { Name = quote.SupplierName, Index = quote.Id });
                    // The running total is reset per quote, so each column sums only its own
                    // product amounts.
                    amount = 0;
                    // A quote's i-th product is matched by position to the inquiry's i-th product
                    // row, so each quote must list its products in the inquiry's order and have no
                    // more of them than the inquiry does.
                    for (int i = 0; i < quote.ProdInfos.Count; i++) {

                        // A missing quantity is shown as "0" rather than left blank.
                        BindingProdInfo[i].Quantity.Add(quote.ProdInfos[i].Quantity.HasValue ? quote.ProdInfos[i].Quantity.ToString() : "0");
                        BindingProdInfo[i].Unit.Add(quote.ProdInfos[i].Unit);
                        // UnitPrice holds the display text and UnitPriceBack the number at the
                        // same position; a missing price becomes 0 in both, and the flagging step
                        // below treats 0 as no price.
                        BindingProdInfo[i].UnitPrice.Add(quote.ProdInfos[i].UnitPrice.HasValue ? quote.ProdInfos[i].UnitPrice.Value.ToString() : "0");
                        BindingProdInfo[i].UnitPriceBack.Add(quote.ProdInfos[i].UnitPrice.HasValue ? quote.ProdInfos[i].UnitPrice.Value : 0);
                        // The amount is written with the N2 format, and a discount note carrying
                        // the deducted amount is appended when DeductAmount is above zero: an
                        // amount of 1200 with a deduction of 50 gives 1,200.00 (under a culture
                        // using comma separators) followed by a note holding 50.00.
                        BindingProdInfo[i].Amount.Add(string.Format("{0} {1}",quote.ProdInfos[i].Amount.ToString("N2"),(quote.ProdInfos[i].DeductAmount ?? 0) > 0 ? string.Format("（已优惠{0}元）", quote.ProdInfos[i].DeductAmount.Value.ToString("N2")) :string.Empty));
                        // The validity range comes from the quote-level QuoteDate and
                        // PriceExpiryDate, so every product of one quote shows the same range;
                        // QuoteDate is read with .Value whenever an expiry date exists.
                        BindingProdInfo[i].PriceExpiryDate.Add(quote.PriceExpiryDate.HasValue ? quote.QuoteDate.Value.ToString("yyyy.MM.dd") + "-" + quote.PriceExpiryDate.Value.ToString("yyyy.MM.dd") : string.Empty);
                        // Delivery days also come from the quote level and get a day suffix; a
                        // missing value leaves the cell empty.
                        BindingProdInfo[i].DeliveryDays.Add(quote.DeliveryDays.HasValue ? string.Format("{0}天", quote.DeliveryDays) : string.Empty);
                        BindingProdInfo[i].ItemDesc.Add(string.IsNullOrEmpty(quote.ProdInfos[i].DescItem) ? string.Empty : quote.ProdInfos[i].DescItem);
                        // Line breaks are replaced with spaces so each remark fits on one display
                        // line; the quote description below is handled the same way.
                        BindingProdInfo[i].Remarks.Add(string.IsNullOrEmpty(quote.ProdInfos[i].QuoteRemarks) ? string.Empty : quote.ProdInfos[i].QuoteRemarks.Replace("\r\n", " "));
                        // The total is the plain sum of the product Amount values.
                        amount += quote.ProdInfos[i].Amount;
                    }
                    // Amount keeps the N2 text for display, and AmountBack keeps the same total as
                    // a number for the minimum search below.
                    Amount.Add(amount.ToString("N2"));
                    AmountBack.Add(amount);
                    QuoteDesc.Add(string.IsNullOrEmpty(quote.QuoteDesc) ? string.Empty : quote.QuoteDesc.Replace("\r\n", " "));
                    // Each quote gets its own attachment list, so Attachments[i] stays aligned
                    // with HeaderColunms[i].
                    var single = new ObservableCollection<AttachmentInfoOfBill>();
                    if (quote.AttachmentInfos != null && quote.AttachmentInfos.Count > 0) {
                        foreach (var attach in quote.AttachmentInfos) {
                            single.Add(attach);
                        }
                    } else {
                        // A quote without attachments still gets one entry with an empty name; the
                        // export then joins it to ";" and trims that to an empty cell.
                        single.Add(new AttachmentInfoOfBill() { InfoName = string.Empty });
                    }
                    Attachments.Add(single);
                    QuoteDate.Add(quote.QuoteDate.HasValue ? quote.QuoteDate.Value.ToString("yyyy.MM.dd") : string.Empty);
                    // When the supplier record is missing, empty strings are added so these four
                    // lists still gain exactly one entry for this quote.
                    if (quote.SupplierInfo != null) {
                        ProvinceTextAndCityText.Add(quote.SupplierInfo.FormatAddress);
                        BusinessAddress.Add(quote.SupplierInfo.BusinessAddress);
                        // Registered capital is joined with its unit and currency text only when
                        // the capital itself is present.
                        RegisteredCapital.Add(string.IsNullOrEmpty(quote.SupplierInfo.RegisteredCapital) ? string.Empty : quote.SupplierInfo.RegisteredCapital + quote.SupplierInfo.RegisteredCapitalUnitText + quote.SupplierInfo.RegisteredCapitalCurrencyText);
                        BusinessModeText.Add(quote.SupplierInfo.BusinessModeText);
                    } else {
                        ProvinceTextAndCityText.Add(string.Empty);
                        BusinessAddress.Add(string.Empty);
                        RegisteredCapital.Add(string.Empty);
                        BusinessModeText.Add(string.Empty);
                    }
                    // These columns are always filled with empty strings; they are still appended
                    // so the export can index every list by quote position.
                    MainProducts.Add(string.Empty);
                    MainIndustry.Add(string.Empty);
                    ManagingMode.Add(string.Empty);
                    Employees.Add(string.Empty);
                    Turnover.Add(string.Empty);
                    CompanyType.Add(string.Empty);
                    BusinessDeadline.Add(string.Empty);
                    EstablishDate.Add(string.Empty);
                    InspectionRecord.Add(string.Empty);
                    Approve.Add(string.Empty);
                    Legalize.Add(string.Empty);
                    ContacterName.Add(quote.SupplierContacterName);
                    // Phone and fax are built as country code, hyphen, number; when both parts are
                    // missing the cell holds just "-".
                    ContacterPhone.Add(quote.SupplierTelCountryNo + "-" + quote.SupplierTelNo);
                    ContacterMobile.Add(quote.SupplierMobie);
                    ContacterFax.Add(quote.SupplierFaxCountryNo + "-" + quote.SupplierFaxNo);
                    ContacterMail.Add(quote.SupplierEmail);
                }
                {
                    //行单价
                    bool f = true;
                    // For each product row, the lowest non-zero unit price is flagged; with prices
                    // 0, 12 and 10 the minimum is 10, the flags become false, false, true, and the
                    // 0 also clears f.
                    foreach (var item in BindingProdInfo) {
                        // Zero prices are excluded so that a missing price never wins the minimum;
                        // when every price is zero, minValue stays 0 and all flags are false.
                        var filter = item.UnitPriceBack.Where(p => p != 0);
                        var minValue = filter.Count() == 0 ? 0 : filter.Min();
                        for (int i = 0; i < item.UnitPriceBack.Count; i++) {
                            // The greater-than test runs first, so a zero price falls through to
                            // the zero branch rather than being compared with the minimum.
                            if (item.UnitPriceBack[i] > minValue) {
                                item.UnitPriceFlag.Add(false);
                            } else if (item.UnitPriceBack[i] == 0) {
                                item.UnitPriceFlag.Add(false);
                                f = false;
                            } else {
                                item.UnitPriceFlag.Add(true);
                            }
                        }
                    }
                    //总价
                    var min = AmountBack.Min();
                    foreach (var item in AmountBack) {
                        // Any zero or missing unit price in any product of any quote suppresses
                        // the total flags completely; otherwise every quote whose total equals the
                        // minimum is flagged, so totals 500, 480 and 480 give false, true, true.
                        if (!f) {
                            AmountFlag.Add(false);
                        } else if (item > min) {
                            AmountFlag.Add(false);
                        } else {
                            AmountFlag.Add(true);
                        }
                    }
                }
            }

            // Runs whether or not any quotes were found, so the view always refreshes after a
            // rebuild.
            NotifyPageData();
        }

        #endregion

        #region 报价操作
        /// <summary>
        /// 展示所有报价
        /// </summary>
        public void ShowAllHeader() {
            //加载数据
            LoadNewInfo();
        }

        /// <summary>
        /// 隐藏该报价
        /// </summary>
        /// <param name="header"></param>
        public void HideWithHeader(BindingHeader header) {
            // Finds the quote by the Id kept in the header; SingleOrDefault throws if two quotes
            // share that Id.
            var quotaion = CurrentInfo.SubordinateInfos.SingleOrDefault(p => p.Id == header.Index);
            if (quotaion != null) {
                // The quote is removed only from the in-memory list and nothing is saved, so
                // LoadNewInfo brings it back; Count is not reduced, which turns ShowAllBtn on.
                CurrentInfo.SubordinateInfos.Remove(quotaion);
                // Rebuilding also recomputes the lowest-price flags among the quotes that remain.
                HandlePageData();
            }
        }

        /// <summary>
        /// 该报价比重下单
        /// </summary>
        /// <param name="header"></param>
        public void OrderWithHeader(BindingHeader header) {
            // Starts a purchase order from a single quote, looked up again by the Id stored in its
            // header.
            var quotaion = CurrentInfo.SubordinateInfos.SingleOrDefault(p => p.Id == header.Index);
            if (quotaion != null) {
                //获取镜像数据
                quotaion = _quoteService.GetMirror(quotaion, true);
                // The order is abandoned if the quote service returns no mirror for the quote.
                if (quotaion == null) return;

                //处理报价物品数据
                if (this.BindingProdInfo != null) {
                    // Products are narrowed only when at least one row is checked and the quote
                    // has as many products as there are rows; otherwise the whole quote is
                    // ordered. With three rows and rows 1 and 3 checked, the quote keeps its
                    // products at positions 0 and 2.
                    if (BindingProdInfo.Any(x => x.IsChecked) && this.BindingProdInfo.Count == quotaion.ProdInfos.Count) {
                       List<ProdInfoOfQuote> prodInfos = new List<ProdInfoOfQuote>();
                        for (int i = 0; i < this.BindingProdInfo.Count; i++) {
                            if (this.BindingProdInfo[i].IsChecked) {
                                prodInfos.Add(quotaion.ProdInfos[i]);
                            }
                        } 
                        // The checked products replace the product list on the mirror returned by
                        // GetMirror.
                        quotaion.ProdInfos = prodInfos;
                    }
                }

                //处理供应商资料
                if (!ReadSupplierCheck(quotaion)) {
                    // No order is opened while the supplier is unsaved, including right after the
                    // user has chosen to save it in ReadSupplierCheck.
                    return;
                }
                // The source inquiry is loaded through the quote's inquiry bill number and
                // attached as the superior bill before the purchase order detail opens in new mode
                // with this quote.
                quotaion.SuperiorInfo = _inquireService.GetInquireBillInfo(quotaion.FK_INQUIRE_BILL_NO);
                //加载采购订单新增
                ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, quotaion);
            }
        }

        #endregion

        #region 操作功能
        /// <summary>
        /// 复制供应商报价
        /// </summary>
        public override void CopyFromSuperiorBill() {
            // Both hide toggles are cleared before a different inquiry is chosen.
            IsHideEmptyRow = false;
            IsHideSameRow = false;
            //加载来源单据列表
            var inquireBillManagerViewModel = ClassFactory.GetInstance<IInquireBillSelectionListManagerViewModel>();
            // The selection list offers only inquiries with more than one quote and sorts them by
            // BillNo in descending order; the callback runs when the user picks an entry or closes
            // the list.
            inquireBillManagerViewModel.InitInfoCollectionView(
                () =>
                ListDataFactory.GetInstance().OtherModelLoadInquireInfos().Where(x => x.SubordinateInfosCount>1).ToObservableCollection()
                , "BillNo",
                System.ComponentModel.ListSortDirection.Descending,
                x => {
                    // The selection child view is closed before anything else, so a null result
                    // simply leaves the current comparison in place.
                    CloseChildView();
                    if (x == null) return;
                    _anotherInfo = x as InquireBillInfo;
                    // Count is first taken from the list entry; LoadNewInfo then overwrites it
                    // with the number of quotes it actually fetched.
                    Count = (_anotherInfo as InquireBillInfo).SubordinateInfosCount;
                    LoadNewInfo();
                    // Raised once more after loading, because Count was changed outside
                    // NotifyPageData.
                    NotifyOfPropertyChange(() => ShowAllBtn);
                });
            ActivateItem(inquireBillManagerViewModel);

            // The child window is switched to its large state only after the selection view has
            // been activated.
            _childView.WindowState = ChildViewState.Big;
        }

        /// <summary>
        /// 汇总数据
        /// </summary>
        protected override void SumAggregateAmount() {
        }

        /// <summary>
        /// 自动加载数据
        /// </summary>
        /// <param name="childWindow"></param>
        public override void ChildViewLoaded(ChildWindow childWindow)
        {
            // The base behaviour runs first; the automatic selection below applies only while no
            // inquiry has been chosen.
            base.ChildViewLoaded(childWindow);
            if (_anotherInfo == null)
            {
                // On the first load, if GetInquireInfos(false, 0, 1000) returns any inquiry, the
                // selection list opens when at least one of them has more than one quote; in that
                // branch IsEmpty is left unchanged even if none qualifies.
                if (_inquireService.GetInquireInfos(false, 0, 1000).Any()&&_isFirstOpen)
                {
                    if (_inquireService.GetInquireInfos(false, 0, 1000).Count(bill => bill.SubordinateInfosCount > 1) > 0)
                    {
                        CopyFromSuperiorBill();
                    }
                    // The flag is cleared whether or not the list was opened, so later loads
                    // without a chosen inquiry fall through to IsEmpty.
                    _isFirstOpen = false;
                    return;
                }
                // Reached when no inquiry has been chosen and either no inquiries were found or
                // this is not the first load.
                IsEmpty = true;
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public override void RefreshData() {
            // A refresh reloads from the service only after an inquiry has been chosen, which also
            // restores hidden quotes.
            if (_anotherInfo != null)
            {
                LoadNewInfo();
            }
        }

        /// <summary>
        /// 新增物品
        /// </summary>
        protected override ProdInfoOfBill NewProdInfo {
            // Returns null: this page supplies no new product object.
            get { return null; }
        }

        /// <summary>
        /// 加载最新常用参数值
        /// </summary>
        /// <param name="paramType"></param>
        /// <param name="param"></param>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param) {
        }

        /// <summary>
        /// 复制
        /// </summary>
        public override void Copy() {
        }

        /// <summary>
        /// 查阅报价
        /// </summary>
        /// <param name="header"></param>
        public void ReadQuoteBill(BindingHeader header) {
            // Opens the supplier of the selected quote in a read-only dialog after the same
            // supplier check that ordering uses.
            var singleinfo = CurrentInfo.SubordinateInfos.SingleOrDefault(p => p.Id == header.Index);
            if (singleinfo != null) {
                // The quote is fetched again by Id, so the dialog uses the service's copy rather
                // than the comparison list entry.
                var info = _quoteService.GetQuoteBillInfo(singleinfo.Id);
                if (!ReadSupplierCheck(info)) {
                    return;
                }
                // Shown only when ReadSupplierCheck returned true; info.SupplierInfo is passed to
                // the dialog as it is.
                ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, info.SupplierInfo);
            }
        }

        /// <summary>
        /// 供应商检查
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool ReadSupplierCheck(QuoteBillInfo info) {
            // Returns true when the supplier is already saved. For an unsaved supplier it returns
            // false when the supplier can be saved, whether the user cancels or accepts the
            // warning, and true when it cannot be saved.
            if (!info.IsSupplierSaved) {
                var quoteViewModel = ClassFactory.GetInstance<IReadQuoteBillDetailViewModel>();
                // Builds a read-quote view model over a fresh mirror of the quote, fetched by Id,
                // to ask whether the supplier can be saved and, if so, to save it.
                quoteViewModel.InitRead(_quoteService.GetMirror(new QuoteBillInfo { Id = info.Id }, true));
                if (quoteViewModel.CanSupplierSave) {
                    // The warning offers OK and Cancel; only Cancel stops here before the save.
                    if (MessageDialogView.ShowWarning(SelfView, "该供应商还未保存到供应商库，建议您先对供应商进行入库，否则无法生成采购订单，现在立即入库？", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel) {
                        return false;
                    }

                    // Even after saving, the method returns false, so the calling action stops and
                    // must be started again.
                    quoteViewModel.SaveSupplierInfo();
                    return false;
                }
            }

            // Reached when the supplier is already saved, or when it is unsaved but cannot be
            // saved.
            return true;
        }

        /// <summary>
        /// 阅读询价单
        /// </summary>
        public void ReadInquireBill() {
            // This page closes first, then the inquiry opens read-only in its own detail view,
            // still using the CurrentInfo held by this view model.
            TryClose();
            var inquireViewModel = ClassFactory.GetInstance<IReadInquireBillDetailViewModel>();
            inquireViewModel.InitRead(CurrentInfo);
            ViewManager.ShowDetail(inquireViewModel, DetailViewModelMode.ReadOnly, CurrentInfo);
        }

        /// <summary>
        /// 返回容器
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved from ClassFactory on every read rather than cached.
                return ClassFactory.GetInstance<IContainerInquireBillManagerViewModel>();
            }
        }

        public override void BackListManager()
        {
            // Going back to the list simply closes this page.
            TryClose();
        }

        public override string ExportExcelTemplatePath
        {
            // The template file is looked up in ExcelHelper.TemplatePath.
            get
            {
                //获得模版路径
                return ExcelHelper.TemplatePath + "\\对比报价表导出模板.xls";
            }
        }

        /// <summary>
        /// 报Excel到处模版，默认为当前日期时间
        /// </summary>
        public override string ExportExcelDefaultName
        {
            get
            {
                // The default name joins the inquiry bill number and today's date written as
                // yyyyMMdd; CurrentInfo must be loaded.
                return string.Format("对比报价-{0}-{1}", CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd"));
            }
        }


        public override void Export()
        {
            // With no inquiry or no quotes shown, a warning is shown and nothing is exported.
            if (CurrentInfo == null || CurrentInfo.SubordinateInfos == null || CurrentInfo.SubordinateInfos.Count == 0)
            {
                MessageDialogView.ShowWarning(SelfView, "对不起，没有相对应的询价单！");
                return;
            }

            // More than 15 shown quotes are refused; hiding quotes shrinks SubordinateInfos and
            // can bring an export under the limit.
            if (CurrentInfo != null && CurrentInfo.SubordinateInfos != null && CurrentInfo.SubordinateInfos.Count>15)
            {
                MessageDialogView.ShowWarning(SelfView, "为了更好的进行报价对比，单次导出对比报价数上限15条，可隐藏部分报价后再导出。");
                return;
            }
            // The base export is expected to call ExportToExcel with the workbook built from
            // ExportExcelTemplatePath.
            base.Export();
        }

        public override void ExportToExcel(IWorkbook template)
        {
            // Only the first sheet is filled: 15 columns per quote, with per-quote values written
            // at cell position 5 + 15 × i in each row.
            ISheet sheet = template.GetSheetAt(0);
            // Width in columns of one quote's block.
            int BorderStartIndex = 15;
            // First column of the block being prepared; it moves right by 15 after each quote, so
            // it ends at 6 + 15 × quote count.
            int DataStartIndex = 6;

            ICellStyle style = null;
            // The first quote's block is left unstyled and unmerged here; each further quote gets
            // bordered, centred, wrapping cells on rows 5 to 40.
            for (int i = 0; i < HeaderColunms.Count; i++)
            {
                // For the second quote, DataStartIndex is 21, so columns 21 to 35 are styled and
                // merged per row; the third quote uses 36 to 50.
                if (i >= 1)
                {
                    // One style object is created and then shared by every styled cell.
                    if (style == null)
                    {
                        style = template.CreateCellStyle();
                        style.BorderTop = BorderStyle.Thin;
                        style.BorderLeft = BorderStyle.Thin;
                        style.BorderRight = BorderStyle.Thin;
                        style.BorderBottom = BorderStyle.Thin;
                        style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                        style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                        style.WrapText = true;
                    }
                    //单元格样式设置只要执行一次即可
                    for (int row = 5; row <= 40; row++)
                    {
                        var cellIndex = DataStartIndex;
                        for (int loop = 0; loop < BorderStartIndex; loop++)
                        {
                            // Cells are created at the block's columns on each of rows 5 to 40;
                            // those rows must already exist in the template, since GetRow is not
                            // checked for null.
                            var cell = sheet.GetRow(row).CreateCell(cellIndex);
                            cell.CellStyle = style;
                            cellIndex++;
                        }
                        // Rows 6, 13, 15, 19 and 35 are not merged per quote; they are merged
                        // across the full width after the loop.
                        switch (row)
                        {
                            case 6: continue;
                            case 13: continue;
                            case 15: continue;
                            case 19: continue;
                            case 35: continue;
                            default:
                                // After the inner loop cellIndex has moved 15 columns past the
                                // block start, so this range covers exactly the 15 columns just
                                // styled.
                                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(
                                row, row, cellIndex - BorderStartIndex, cellIndex - 1));
                                continue;
                        }
                    }
                }
                // Advances for every quote, the first included, so the full-width merges below
                // cover all quote blocks.
                DataStartIndex += BorderStartIndex;
            }
            // With three quotes DataStartIndex ends at 51, so each of these rows is merged from
            // column 1 to column 50.
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(
                6, 6, 1, DataStartIndex - 1));
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(
                13, 13, 1, DataStartIndex - 1));
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(
                15, 15, 1, DataStartIndex - 1));
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(
                19, 19, 1, DataStartIndex - 1));
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(
                35, 35, 1, DataStartIndex - 1));
            //begin 开始将数据写到模版里面
            sheet.GetRow(3).Cells[5].SetCellValue(CurrentInfo.BillNo);
            sheet.GetRow(3).Cells[18].SetCellValue(CurrentInfo.BillTitle);
            // Count is the number of quotes loaded before hiding, so after hiding it can differ
            // from the number of columns written.
            sheet.GetRow(3).Cells[41].SetCellValue(string.Format("报价数：{0}", Count));
            for (int i = 0; i < HeaderColunms.Count; i++)
            {
                // Each quote's header and summary values are written by its position, relying on
                // every list holding one entry per quote in the same order.
                sheet.GetRow(5).Cells[5 + BorderStartIndex * i].SetCellValue(HeaderColunms[i].Name);
                sheet.GetRow(14).Cells[5 + BorderStartIndex * i].SetCellValue(Amount[i]);
                sheet.GetRow(16).Cells[5 + BorderStartIndex * i].SetCellValue(QuoteDesc[i]);
                // Attachment names are joined with semicolons and the leading one is trimmed; the
                // empty placeholder gives an empty cell.
                var str = Attachments[i].Aggregate(string.Empty, (current, item) => current + (";" + item.InfoName));
                sheet.GetRow(17).Cells[5 + BorderStartIndex * i].SetCellValue(str.TrimStart(';'));
                // The attachment row grows by 400 for each full 25 characters of the joined text
                // (integer division), so 60 characters give 800; the row is only raised, never
                // lowered.
                var width = Convert.ToInt16(400 * (str.Length / 25));
                if (width > sheet.GetRow(17).Height) sheet.GetRow(17).Height = width;
                sheet.GetRow(18).Cells[5 + BorderStartIndex * i].SetCellValue(QuoteDate[i]);
                sheet.GetRow(20).Cells[5 + BorderStartIndex * i].SetCellValue(ProvinceTextAndCityText[i]);
                sheet.GetRow(21).Cells[5 + BorderStartIndex * i].SetCellValue(BusinessAddress[i]);
                sheet.GetRow(22).Cells[5 + BorderStartIndex * i].SetCellValue(MainProducts[i]);
                sheet.GetRow(23).Cells[5 + BorderStartIndex * i].SetCellValue(MainIndustry[i]);
                sheet.GetRow(24).Cells[5 + BorderStartIndex * i].SetCellValue(ManagingMode[i]);
                sheet.GetRow(25).Cells[5 + BorderStartIndex * i].SetCellValue(Employees[i]);
                sheet.GetRow(26).Cells[5 + BorderStartIndex * i].SetCellValue(Turnover[i]);
                sheet.GetRow(27).Cells[5 + BorderStartIndex * i].SetCellValue(CompanyType[i]);
                sheet.GetRow(28).Cells[5 + BorderStartIndex * i].SetCellValue(RegisteredCapital[i]);
                sheet.GetRow(29).Cells[5 + BorderStartIndex * i].SetCellValue(BusinessDeadline[i]);
                sheet.GetRow(30).Cells[5 + BorderStartIndex * i].SetCellValue(BusinessModeText[i]);
                sheet.GetRow(31).Cells[5 + BorderStartIndex * i].SetCellValue(EstablishDate[i]);
                sheet.GetRow(32).Cells[5 + BorderStartIndex * i].SetCellValue(InspectionRecord[i]);
                sheet.GetRow(33).Cells[5 + BorderStartIndex * i].SetCellValue(Approve[i]);
                sheet.GetRow(34).Cells[5 + BorderStartIndex * i].SetCellValue(Legalize[i]);
                sheet.GetRow(36).Cells[5 + BorderStartIndex * i].SetCellValue(ContacterName[i]);
                sheet.GetRow(37).Cells[5 + BorderStartIndex * i].SetCellValue(ContacterPhone[i]);
                sheet.GetRow(38).Cells[5 + BorderStartIndex * i].SetCellValue(ContacterMobile[i]);
                sheet.GetRow(39).Cells[5 + BorderStartIndex * i].SetCellValue(ContacterFax[i]);
                sheet.GetRow(40).Cells[5 + BorderStartIndex * i].SetCellValue(ContacterMail[i]);
            }
            // Each product uses a block of seven rows starting at row 6: label, unit price,
            // amount, validity, delivery days, item description and remarks.
            int interval = 7;
            int prodStartIndex = 6;
            for (int j = 0; j < BindingProdInfo.Count; j++)
            {
                // Rows 6 to 12 serve as the template for every product; for the second and later
                // products they are copied to the next block position, 13, then 20, and so on.
                if (j >= 1)
                {
                    sheet.GetRow(6).CopyRowTo(prodStartIndex);
                    sheet.GetRow(7).CopyRowTo(prodStartIndex+1);
                    sheet.GetRow(8).CopyRowTo(prodStartIndex+2);
                    sheet.GetRow(9).CopyRowTo(prodStartIndex+3);
                    sheet.GetRow(10).CopyRowTo(prodStartIndex+4);
                    sheet.GetRow(11).CopyRowTo(prodStartIndex+5);
                    sheet.GetRow(12).CopyRowTo(prodStartIndex+6);
                }

                // The first cell of the block gets the product label, name, requested quantity and
                // unit.
                sheet.GetRow(prodStartIndex).Cells[0].SetCellValue(string.Format("{0}{1} 采购{2}{3}", BindingProdInfo[j].Index,BindingProdInfo[j].ProdName,BindingProdInfo[j].Count,BindingProdInfo[j].ProdUnit));

                // Runs once per quote that filled this product row, writing its values at the same
                // 15-column offsets as the header.
                for (int index = 0; index < BindingProdInfo[j].Amount.Count; index++)
                {
                    sheet.GetRow(prodStartIndex + 1).Cells[5 + BorderStartIndex * index].SetCellValue(BindingProdInfo[j].UnitPrice[index]);
                    sheet.GetRow(prodStartIndex + 2).Cells[5 + BorderStartIndex * index].SetCellValue(BindingProdInfo[j].Amount[index]);
                    sheet.GetRow(prodStartIndex + 3).Cells[5 + BorderStartIndex * index].SetCellValue(BindingProdInfo[j].PriceExpiryDate[index]);
                    sheet.GetRow(prodStartIndex + 4).Cells[5 + BorderStartIndex * index].SetCellValue(BindingProdInfo[j].DeliveryDays[index]);
                    sheet.GetRow(prodStartIndex + 5).Cells[5 + BorderStartIndex * index].SetCellValue(BindingProdInfo[j].ItemDesc[index]);
                    sheet.GetRow(prodStartIndex + 6).Cells[5 + BorderStartIndex * index].SetCellValue(BindingProdInfo[j].Remarks[index]);
                }
                // Moves to the next seven-row block.
                prodStartIndex += interval;
            }
        }
        #endregion
    }
}
