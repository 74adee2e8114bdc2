/*
 * Shows one quote bill read-only and starts the actions that follow from it. On activation and on
 * each change of the current record, it reloads the record through the quote service, marks it
 * read and saves it once, then raises change notices so the toolbar and header bindings re-read
 * their values. The export fills the first sheet of an Excel template from three sources: the
 * parent inquiry bill for the header, the quote items as rows, and the quote totals and supplier
 * details for the footer. Ordering and viewing the supplier first require the quote's supplier to
 * be stored in the supplier library. Storing it writes the supplier and refreshes the shared
 * supplier lists. It then points the current quote, and the fetched quote bills with the same
 * supplier name, at the stored supplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.QuoteBill;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure;
using NPOI.SS.UserModel;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Module.Bill.Base;

namespace Quabevo.View.QuoteBill.ViewModels
{
    internal class ReadQuoteBillDetailViewModel : QuoteBillDetailViewModel, IReadQuoteBillDetailViewModel
    {
        /// <summary>
        /// Status text meaning the quote has not been ordered yet; both HeaderImage and Modify
        /// compare Status with it to choose their branch.
        /// </summary>
        private const string _notOrderStatus = "未订购";
        /// <summary>
        /// 询价服务
        /// </summary>
        private IInquireService _inquireService;
        /// <summary>
        /// 报价服务
        /// </summary>
        private IQuoteService _quoteService;

        /// <summary>
        /// 报价明细服务
        /// </summary>
        private IProdInfoService _prodInfoService;
        /// <summary>
        /// 供应商服务
        /// </summary>
        private ISupplierInfoService _supplierService;

        #region 导出Excel

        /// <summary>
        /// 获取导出Excel的模板路径
        /// </summary>
        public override string ExportExcelTemplatePath
        {
            // The template sits directly under the helper's template folder and is joined with a
            // backslash, so the path uses Windows separators.
            get { return String.Format("{0}\\询价单导出模板.xls", ExcelHelper.TemplatePath); }
        }

        /// <summary>
        /// 获取导出Excel的默认名(不含后缀)
        /// </summary>
        public override string ExportExcelDefaultName
        {
            // The default name combines the bill number with today's date in yyyyMMdd form, so
            // exports of the same bill on the same day get the same default name.
            get { return string.Format("报价单-{0}-{1}", CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd")); }
        }

        /// <summary>
        ///  导出Excel
        /// </summary>
        public override void ExportToExcel(IWorkbook template)
        {
            //修改当前sheet名称
            template.SetSheetName(0, _currentInfo.BillNo);
            //获取当前sheet
            ISheet sheet = template.GetSheetAt(0);
            //获取父级询价单
            InquireBillInfo inquireInfo = _currentInfo.SuperiorInfo as InquireBillInfo;
            // The header cells are written only when the parent record is an inquiry bill;
            // otherwise they keep the template's contents. The item rows and the footer below are
            // written either way.
            if (inquireInfo != null)
            {

            //接受单编号
            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(inquireInfo.BillNo);

            //填写日期
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AG"))
                .SetCellValue(ExcelHelper.FormatDateTime(inquireInfo.InquireDate));

            //主题
            sheet.GetRow(2).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(inquireInfo.BillTitle);

            //询价截至日期
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("I"))
                .SetCellValue(ExcelHelper.FormatDateTime(inquireInfo.QuoteDeadlineDate));

            //期望交货日期
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("AB"))
                .SetCellValue(ExcelHelper.FormatDateTime(inquireInfo.ExpectDeliveryDate));

            //送货方式
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("I")).SetCellValue(inquireInfo.DeliveryMode);

            //送货地址
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(inquireInfo.DeliveryFormatAddress);

            //是否需要发票
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("I"))
                .SetCellValue(inquireInfo.IsInvoiced.HasValue ? (inquireInfo.IsInvoiced.Value ? "是" : "否") : string.Empty);

            //发票类型
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue((inquireInfo.IsInvoiced.HasValue && inquireInfo.IsInvoiced.Value) ? inquireInfo.InvoiceType : string.Empty);

            //发票税率
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("AK")).SetCellValue((inquireInfo.IsInvoiced.HasValue && inquireInfo.IsInvoiced.Value) ? string.Format("{0}%", inquireInfo.TaxRate) : string.Empty);

            //付款方式
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("I")).SetCellValue(inquireInfo.PaymentMode);

            //付款习惯
            sheet.GetRow(7).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(inquireInfo.PaymentConvention);

            //备注
            sheet.GetRow(8).GetCell(ExcelHelper.GetColIndexByLetter("I")).SetCellValue(inquireInfo.Remarks);
            //公司名称
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("E")).SetCellValue(inquireInfo.OurName);

            //联系人姓名
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("S")).SetCellValue(inquireInfo.OurContacterName);

            //联系人电话
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("Z")).SetCellValue(GetOurContactInfo(inquireInfo));

            //传真
            sheet.GetRow(9).GetCell(ExcelHelper.GetColIndexByLetter("AI"))
                .SetCellValue(ExcelHelper.FormatFaxTelephone(inquireInfo.OurFaxNo, String.Empty, inquireInfo.OurFaxCountryNo));
            }

            //原材料/设备清单数据行(行索引从15开始到25-行索引24)
            int startRowIndex = 15;
            //遍历报价明细集合，赋值到Excel
            for (int i = 0; i < _currentInfo.UIProdInfos.Count; i++)
            {
                //超过10条，就创建一行
                if (i > 9)
                {
                    //复制当前的行
                    sheet.GetRow(startRowIndex).CopyRowTo(i + startRowIndex);
                    //赋值序号
                    sheet.GetRow(startRowIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("B"))
                        .SetCellValue(i + 1);

                    // The template holds 10 item rows at indexes 15 to 24, so each item from the
                    // 11th on gets a copy of row 15 at index 15 + i, with a row height of 400
                    // twips (20 points). For example, 12 items give copies at rows 25 and 26.
                    sheet.GetRow(startRowIndex + i).Height = 400;
                }
                //序号
                sheet.GetRow(i + startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);

                //客户物料编码
                sheet.GetRow(i + startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("D"))
                    .SetCellValue(_currentInfo.UIProdInfos[i].ProdCustomNo);

                //品名
                sheet.GetRow(i + startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("H"))
                    .SetCellValue(_currentInfo.UIProdInfos[i].ProdName);

                //描述明细
                sheet.GetRow(i + startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("O"))
                    .SetCellValue(_currentInfo.UIProdInfos[i].DescItem);

                //单位
                sheet.GetRow(i + startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("T"))
                    .SetCellValue(_currentInfo.UIProdInfos[i].Unit);

                //数量
                decimal? quantity = _currentInfo.UIProdInfos[i].Quantity;
                // A null quantity or unit price leaves the template cell as it is. Decimal values
                // are cast to double because NPOI numeric cells take doubles.
                if (quantity != null) sheet.GetRow(i + startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("V")).SetCellValue((double)quantity.Value);
                //单价
                decimal? price = _currentInfo.UIProdInfos[i].UnitPrice;
                // Unlike quantity and price, a missing deduction is written as 0, and the amount
                // is written without a null check.
                if (price != null) sheet.GetRow(i + startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("Z")).SetCellValue((double)price.Value);

                //扣款金额
                sheet.GetRow(i + startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AD"))
                    .SetCellValue(_currentInfo.UIProdInfos[i].DeductAmount.HasValue ? (double)_currentInfo.UIProdInfos[i].DeductAmount : 0);

                //金额
                sheet.GetRow(i + startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AG"))
                    .SetCellValue((double)_currentInfo.UIProdInfos[i].Amount);

                //备注
                sheet.GetRow(i + startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AK"))
                    .SetCellValue(_currentInfo.UIProdInfos[i].QuoteRemarks);
            }

            //检查当前报价明细集合是否超过十行
            int prodInfoCountNum = _currentInfo.UIProdInfos.Count > 10 ? _currentInfo.UIProdInfos.Count : 10;
            // The footer starts after at least 10 item rows, even when there are fewer items. For
            // example, 7 items put the total row at 15 + 10 = 25, while 12 items put it at 15 + 12
            // = 27.
            startRowIndex = startRowIndex + prodInfoCountNum;
            //总金额
            sheet.GetRow(startRowIndex).Height = 400;
            // Column B of the total row gets the total written in Chinese uppercase currency
            // words, and column AG gets the same total as a number.
            sheet.GetRow(startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("B"))
                .SetCellValue(string.Format("总金额：{0}",
                    ExcelHelper.CurrencyToChineseUpper(_currentInfo.AggregateAmount)));
            sheet.GetRow(startRowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AG"))
                .SetCellValue((double)_currentInfo.AggregateAmount);

            // Row +1 is a short spacer of 100 twips. Row +2 holds the price expiry date and the
            // delivery days, and it is blank when the delivery days value is null.
            sheet.GetRow(startRowIndex + 1).Height = 100;
            sheet.GetRow(startRowIndex + 2).Height = 400;
            //价格有效期至
            sheet.GetRow(startRowIndex + 2).GetCell(ExcelHelper.GetColIndexByLetter("I"))
                .SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.PriceExpiryDate));
            //交货天数
            sheet.GetRow(startRowIndex + 2).GetCell(ExcelHelper.GetColIndexByLetter("X"))
                .SetCellValue(_currentInfo.DeliveryDays.HasValue
                    ? _currentInfo.DeliveryDays.Value.ToString()
                    : string.Empty);
            //报价说明
            sheet.GetRow(startRowIndex + 3).GetCell(ExcelHelper.GetColIndexByLetter("I"))
                .SetCellValue(_currentInfo.QuoteDesc);
            // The quote description row is made 1600 twips (80 points) tall so longer text has
            // room. The supplier block below uses rows +5 to +7, all offset from the same moving
            // start index.
            sheet.GetRow(startRowIndex + 3).Height = 1600;
            //供应商名称
            sheet.GetRow(startRowIndex + 5).GetCell(ExcelHelper.GetColIndexByLetter("H"))
                .SetCellValue(_currentInfo.SupplierName);
            //联系人名称
            sheet.GetRow(startRowIndex + 6).GetCell(ExcelHelper.GetColIndexByLetter("H"))
                .SetCellValue(_currentInfo.SupplierContacterName);
            //联系人电话
            sheet.GetRow(startRowIndex + 6).GetCell(ExcelHelper.GetColIndexByLetter("AE"))
                .SetCellValue(GetSupplierContactInfo());
            //报价日期
            sheet.GetRow(startRowIndex + 7).GetCell(ExcelHelper.GetColIndexByLetter("H"))
                .SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.QuoteDate));
            //传真
            sheet.GetRow(startRowIndex + 7).GetCell(ExcelHelper.GetColIndexByLetter("AE"))
                .SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.SupplierFaxNo, String.Empty, _currentInfo.SupplierFaxCountryNo));
        }

        #endregion

        #region Contractor

        /// <summary>  
        /// 构造函数
        /// </summary>  
        public ReadQuoteBillDetailViewModel(IInquireService inquireService, IQuoteService quoteService,
            IProdInfoService prodInfoService, ISupplierInfoService supplierService, ICommonParamService commonParamService)
            : base(inquireService, quoteService, prodInfoService, commonParamService)
        {
            // The constructor forces read-only mode. It also keeps its own references to the
            // services, including the supplier service, which the base constructor does not
            // receive but the supplier-saving methods below use.
            DetailViewModelMode = DetailViewModelMode.ReadOnly;

            _inquireService = inquireService;
            _quoteService = quoteService;
            _prodInfoService = prodInfoService;
            _supplierService = supplierService;
        }
        #endregion

        #region 属性

        /// <summary>
        /// 判断是否可以修改
        /// </summary>
        public bool CanModify
        {
            // CanModify always returns true. NotifyCurrentChanged still raises its change notice
            // so the bound button re-reads it.
            get { return true; }
        }

        public virtual string HeaderImage
        {
            get
            {
                // The header shows the ordered image whenever a record is loaded and its status
                // differs from the not-ordered text; with no record it shows the not-ordered
                // image.
                if (CurrentInfo != null && CurrentInfo.Status != _notOrderStatus) return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderAlready.png";
                else return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderNo.png";
            }
        }


        #endregion

        #region 虚方法重写
        protected override void OnActivate()
        {
            // The base activation runs first, then the current-record refresh, so that the footer
            // and header bindings reflect the record being shown.
            base.OnActivate();
            //激活后调用，为了页脚刷新
            NotifyCurrentChanged();
        }

        public override void InitRead(object obj)
        {
            // This returns early when a record is already loaded, so repeated calls keep the
            // current record. Otherwise it borrows the quote list manager's collection view before
            // the base call, loading the list data first if the view has not been created yet.
            if (CurrentInfo != null) return;

            IQuoteBillListManagerViewModel quoteListVm = ClassFactory.GetInstance<IQuoteBillListManagerViewModel>();
            if (quoteListVm.InfoCollectionView == null) quoteListVm.InitLoadData();
            _infoCollectionView = quoteListVm.InfoCollectionView;
            base.InitRead(obj);

        }

        /// <summary>
        /// 加载只读信息
        /// </summary>
        public override void LoadReadOnlyInfo(object info)
        {
            // This adds nothing and defers entirely to the base loading.
            base.LoadReadOnlyInfo(info);
        }

        /// <summary>
        /// 通知当前记录改变
        /// </summary>
        public override void NotifyCurrentChanged()
        {
            if (CurrentInfo == null) return;
            // The current record is replaced by a mirror fetched from the quote service, so the
            // checks and notices below work on that fetched copy.
            CurrentInfo = _quoteService.GetMirror(_currentInfo, true);
            if (!_currentInfo.HasRead)
            {
                // Only the first view of an unread quote saves the read flag and refreshes the
                // quote in the shared list data; later calls skip the save.
                _currentInfo.HasRead = true;
                _quoteService.Save(_currentInfo);
                ListDataFactory.GetInstance().RefreshQuote(_currentInfo);
            }

            //获取查看供应商按钮是否可用
            NotifyOfPropertyChange(() => CanSupplierSave);
            //判断打开关联单据是否可为可用状态。存在父单据或者存在下级单据
            NotifyOfPropertyChange(() => IsDisplayOpenRelevantBill);

            //判断查看报价单按钮是否可以点击
            NotifyOfPropertyChange(() => CanModify);

            //更新页脚内容
            NotifyOfPropertyChange(() => HeaderImage);
        }

        public override void Modify()
        {
            //如果订单状态不为"未订购"状态，弹出报价单编辑界面
            if (CurrentInfo.Status != _notOrderStatus)
            {
                // A quote whose status is no longer "not ordered" opens the partial-read detail
                // view, whose constructor puts it in read-only mode; a quote that has not been
                // ordered opens the full quote editor.
                ViewManager.ShowDetail<IPartReadQuoteBillDetailViewModel>(DetailViewModelMode.Modify, _currentInfo);
            }
            //如果订单状态为未订购，直接弹出报价单编辑界面
            else
            {
                ViewManager.ShowDetail<IQuoteBillDetailViewModel>(DetailViewModelMode.Modify, _currentInfo);
            }
        }

        /// <summary>
        /// 复制
        /// </summary>
        public override void Copy()
        {
            // The base copy runs first, then the quote editor opens in New mode, seeded with the
            // current record.
            base.Copy();
            ViewManager.ShowDetail<IQuoteBillDetailViewModel>(DetailViewModelMode.New, _currentInfo);
        }

        /// <summary>
        /// 订单
        /// </summary>
        public void Order()
        {
            // The purchase order opens only when the supplier check passes; a check that stores
            // the supplier still stops here, so the user has to click again.
            if (!ReadSupplierCheck())
                return;

            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, _currentInfo);
        }

        /// <summary>
        /// 更改打开关联单据是否可用
        /// </summary>
        public override bool IsDisplayOpenRelevantBill
        {
            get
            {
                //父单据或者下级单据至少存在一者，就返回可用状态
                return CurrentInfo != null && (CurrentInfo.SuperiorInfo != null ||
                       (CurrentInfo.SubordinateInfos != null && CurrentInfo.SubordinateInfos.Count > 0));
            }
        }

        /// <summary>
        /// 查看供应商
        /// </summary>
        public virtual void ReadSupplier()
        {
            if (!ReadSupplierCheck())
                return;

            // The stored supplier record of the quote is shown in a read-only dialog.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, CurrentInfo.SupplierInfo);
        }

        /// <summary>
        /// Returns true when the supplier is already stored or CanSupplierSave is false. Otherwise
        /// it asks the user: Cancel returns false, and OK stores the supplier and also returns
        /// false, so the calling action does not continue in that same call.
        /// </summary>
        private bool ReadSupplierCheck()
        {
            //如果没有入库，提示用户点击“供应商入库”按钮
            if (!_currentInfo.IsSupplierSaved && CanSupplierSave)
            {
                if (MessageDialogView.ShowWarning(SelfView, "该供应商还未保存到供应商库，建议您先对供应商进行入库，否则无法生成采购订单，现在立即入库？",
                    MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                    return false;

                SaveSupplierInfo();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 保存供应商信息
        /// </summary>
        public void SaveSupplierInfo()
        {
            // An existing supplier is matched by exact supplier name against the loaded supplier
            // list, and the first match wins.
            SupplierInfo info =
                    ListDataFactory.GetInstance()
                        .OtherModelLoadSupplierInfos()
                        .FirstOrDefault(x => x.SupplierName == CurrentInfo.SupplierName);
            //如果供应商已存在	
            if (info != null)
            {
                // When the user confirms, the existing supplier is kept and the quote's contact is
                // appended to it. Cancel returns before any change and before the CanSupplierSave
                // notice.
                if (MessageDialogView.ShowWarning(SelfView, "该供应商在供应商库已存在，确定要覆盖供应商库里的全部信息？",
                    MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                    return;

                //联系人字段可能为null
                if (info.ContacterInfos == null) info.ContacterInfos = new List<ContacterInfo>();
                //放入引用 
                UpdateReference(info);
            }
            else
            {
                // A new supplier number is the service's max count plus one, zero-padded to five
                // digits after "GYS". For example, a max count of 41 gives "GYS00042". New
                // suppliers are placed in the "other" group.
                info = SupplierInfo.New();
                info.SupplierName = CurrentInfo.SupplierName;
                info.SupplierNo = "GYS" + (_supplierService.GetMaxCount() + 1).ToString(string.Format("D{0}", 5));
                info.GroupInfo = _supplierService.GetSupplierGroupInfoByCode("other");
                info.GROUP_CODE = "other";
                //放入引用
                UpdateReference(info);
           
                //刷新列表数据
                ListDataFactory.GetInstance().RefreshSupplierInfos();
                // Only the new-supplier branch refreshes the supplier infos a second time, updates
                // the item references and shows the success message.
                UpdateProdsReference();
                MessagePopUpPanel.Show("恭喜您，已成功添加供应商。");
            }
            //更新页脚内容
            NotifyOfPropertyChange(() => CanSupplierSave);
        }

        /// <summary>
        /// 更新应用的引用（包括CurrentInfo中的SupplierInfo和数据库报价单的供应商）
        /// </summary>
        /// <param name="info"></param>
        private void UpdateReference(SupplierInfo info)
        {
            // The contact is built from the quote's supplier contact fields. It is marked as main
            // only when the supplier has no contacts yet, so each overwrite adds another contact
            // that is not main.
            ContacterInfo contactInfo = new ContacterInfo
            {
                ContacterName = CurrentInfo.SupplierContacterName,
                TelCountryNo = CurrentInfo.SupplierTelCountryNo,
                TelNo = CurrentInfo.SupplierTelNo,
                Email = CurrentInfo.SupplierEmail,
                Mobie = CurrentInfo.SupplierMobie,
                FaxCountryNo = CurrentInfo.FaxCountryNo,
                FaxNo = CurrentInfo.FaxNo,
                IsMain =
                    info.ContacterInfos.Count == 0
            };

            // The supplier is saved with the new contact already attached. The steps after this
            // then update the cached lists and the quote bills.
            info.ContacterInfos.Add(contactInfo);
            _supplierService.Save(info);
            //同步本地集合
            List<SupplierInfo> infos = ListDataFactory.GetInstance().SupplierInfos;
            // Any cached entry with the same Id is removed before the supplier is added, so the
            // shared list holds one entry per supplier.
            SupplierInfo removeInfo = infos.FirstOrDefault(x => x.Id == info.Id);
            if (removeInfo != null) infos.Remove(removeInfo);
            infos.Add(info);
            //更新实时数据
            ListDataFactory.GetInstance().RefreshSupplierInfos();

            //新增分组到供应商界面
            INormalSupplierListManagerViewModel supplierListManagerVm = ClassFactory.GetInstance<INormalSupplierListManagerViewModel>();
            // Reloads the supplier list so that it shows the supplier just stored.
            supplierListManagerVm.InitData();

            //更新当前报价单内容
            CurrentInfo.SupplierInfo = info;
            // The current quote is linked by supplier number, flagged as stored, and its main bill
            // info is persisted, which turns CanSupplierSave-driven prompts off for it.
            CurrentInfo.FK_SUPPLIER_NO = info.SupplierNo;
            CurrentInfo.IsSupplierSaved = true;
            _quoteService.UpdateMainBillInfo(_currentInfo);

            //更新数据库里对应供应商的报价单
            List<QuoteBillInfo> quoteBillInfos =
               _quoteService.GetQuoteInfos(false, 0, 1000).Where(x => x.SupplierName == info.SupplierName).ToList();

            // Only the quote bills returned by GetQuoteInfos(false, 0, 1000) that have the same
            // supplier name get the same link, flag and persisted update.
            foreach (QuoteBillInfo quoteBillInfo in quoteBillInfos)
            {
                quoteBillInfo.SupplierInfo = info;
                quoteBillInfo.FK_SUPPLIER_NO = info.SupplierNo;
                quoteBillInfo.IsSupplierSaved = true;
                _quoteService.UpdateMainBillInfo(quoteBillInfo);
            }

        }

        #endregion

    }
}
