/*
 * Exports product records to the first sheet of an Excel template and imports products back from a
 * sheet, checking every row before anything is saved. ExportToExcel writes one row per product and
 * splits each category path into three level columns. RealImport first reads the custom field
 * titles from the header, then walks the data rows. For each row, CheckImportProdInfo validates it
 * and marks faulty cells, and ConvertExeclRowToProd builds the product. Rows that pass either get
 * a new system number or are matched to a stored product by their custom number. The category
 * checks share the current row's three level names through fields, new categories are saved before
 * the products and their warehouse limits, and ProdColumn fixes the column order for both
 * directions.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Container;
using Quabevo.Data.Service;

namespace Quabevo.View.ListImportExport
{
    public class ProductExcel : ExcelBase
    {
        #region 字段
        /// <summary>
        /// Custom field definitions from the caller. On export they are passed to
        /// SetCustomPropHeader for the header. On import, a field's position in this list decides
        /// which PropValue property an imported column fills.
        /// </summary>
        private readonly IList<CustomPropInfo> _customPropInfos;
        private readonly IProdInfoService _prodInfoService;
        private readonly IWarehouseInfoService _warehouseInfoService;
        private readonly ISerialNumService _serialNumService;
        /// <summary>
        /// One validator is reused for every row. It rejects current-quantity text whose integer
        /// part has more than 10 digits or whose fraction has more than 3, e.g. 12.3456.
        /// </summary>
        private readonly LengthLimitValidationRule _nowQuantityValidator = new LengthLimitValidationRule()
        {
            IsEnableValidate=true,
            IntegerLength=10,
            DecimalLength=3
        };

        /// <summary>
        /// Kinds of duplicate a row can show, combined as bits in one value. None is bit
        /// 1&lt;&lt;0, not zero, so every log carries that bit; callers therefore test the specific
        /// flags with a mask instead of comparing with None.
        /// </summary>
        [System.Flags]
        private enum DuplicateType
        {
            None = 1 << 0,
            CustomNumDuplicateInExcel = 1 << 1,
            CustomNumDuplicateWithDb = 1 << 2,
            MainFeildDuplicateInExcel = 1 << 3,
            MainFeildDuplicateWithDb = 1 << 4,
        }

        /// <summary>
        /// Row log that also records which kinds of duplicate the row showed, next to the messages
        /// and errors kept by ImportLogBase.
        /// </summary>
        private class ImportLog : ImportLogBase
        {
            private DuplicateType _duplicateType = DuplicateType.None;

            public DuplicateType DuplicateType
            {
                get { return _duplicateType; }
                private set { _duplicateType = value; }
            }

            /// <summary>
            /// Appends the message and ORs in the flag without calling AddErrorLog. The duplicate
            /// is shown to the user and steers RealImport (overwrite or skip), but this method does
            /// not record it as an error.
            /// </summary>
            public void AddDuplicateLog(string content, DuplicateType duplicateType)
            {
                Log.Append(content);
                DuplicateType |= duplicateType;
            }
        }

        /// <summary>
        /// Both messages are read through LanguageReader once, when the object is built.
        /// </summary>
        string MainFeildDuplicateWithDbMsg=LanguageReader.GetValue("ImportSameProdMsg");
        string MainFeildDuplicateInExcelMsg=LanguageReader.GetValue("ImportSameProdInTableMsg");

        /// <summary>
        /// Categories read from the service at the start of each import. The category checks and
        /// code generation compare against this list.
        /// </summary>
        IList<ProdCategoryInfo> _catInfosInDb;
        /// <summary>
        /// Grows row by row during one import and is reset when RealImport starts. Its entries with
        /// Id 0 are the categories saved before the products.
        /// </summary>
        List<ProdCategoryInfo> _catInfosInExcelChecked;//导入表里一级、二级、三级类目都有效的内容

        /// <summary>
        /// Set by CheckImportCateInfo for each row and read by GetCatFullName and
        /// ConvertExeclRowToCat, so those two give the current row's result only after that check
        /// has filled the three fields.
        /// </summary>
        string _catLevel1;//当前行的一级类目
        string _catLevel2;//当前行的二级类目
        string _catLevel3;//当前行的三级类目
        #endregion

        #region 构造方法
        /// <summary>
        /// Resolves the three services through ClassFactory and hands them to the other
        /// constructor.
        /// </summary>
        public ProductExcel(Window owner, IList<CustomPropInfo> customPropInfos)
            : this(owner, customPropInfos, ClassFactory.GetInstance<IProdInfoService>(), ClassFactory.GetInstance<IWarehouseInfoService>(), ClassFactory.GetInstance<ISerialNumService>())
        {
        }

        public ProductExcel(Window owner, IList<CustomPropInfo> customPropInfos, IProdInfoService prodInfoService, IWarehouseInfoService warehouseInfoService, ISerialNumService serialNumService)
            : base(owner)
        {
            _customPropInfos = customPropInfos;
            _prodInfoService = prodInfoService;
            _warehouseInfoService = warehouseInfoService;
            _serialNumService = serialNumService;
        }
        #endregion

        #region 重写的或者实现的
        /// <summary>
        /// Module key used by CustomPropInfo.GetCount in the custom field check.
        /// </summary>
        protected override SystemModule Module
        {
            get { return SystemModule.Product; }
        }

        /// <summary>
        /// NPOI row indexes start at 0, so the header is the fourth sheet row and data begins on
        /// the fifth. With the ProdColumn layout, the custom columns are 15 to 19 and ColumnCount
        /// is 20.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            RowIndexOfHeader = 3;
            RowIndexOfFirstData = RowIndexOfHeader + 1;
            ColumnIndexOfFirstCustomProp = ProdColumn.PropValue1;
            ColumnIndexOfLastCustomProp = ProdColumn.PropValue5;
            ColumnCount = ProdColumn.Count;
        }

        /// <summary>
        /// Writes the custom field titles into the header first, so they are present even when
        /// there is nothing to export.
        /// </summary>
        protected override void ExportToExcel(IWorkbook template, IEnumerable<Data.Entity.Entity> infos)
        {
            var sheet = template.GetSheetAt(0);
            var customPropInfos = _customPropInfos;
            SetCustomPropHeader(sheet, customPropInfos, RowIndexOfHeader, ColumnIndexOfFirstCustomProp);
            // With no products, the first data row is removed and the rest of the template is left
            // as it is.
            if (infos == null || !infos.Any())
            {
                sheet.RemoveRow(sheet.GetRow(RowIndexOfFirstData));
                return;
            }
            int rowIndex = RowIndexOfFirstData;
            // The foreach casts each entity to ProdInfo, so every entity passed in must be a
            // ProdInfo.
            foreach (ProdInfo prodInfo in infos)
            {
                // RemoveAndCopyRow is given the first data row and the current index for each
                // product; the row at that index is then cleared and filled.
                RemoveAndCopyRow(sheet, RowIndexOfFirstData, rowIndex);
                var row = sheet.GetRow(rowIndex);
                ClearCellsValue(row, ColumnCount);
                int i = 0;
                // CategoryFullName is split on '>' with empty parts dropped; e.g. "A>B" fills
                // levels 1 and 2 and leaves level 3 empty.
                var level = prodInfo.CategoryFullName.Split(new char[] { '>' }, System.StringSplitOptions.RemoveEmptyEntries);
                row.Cells[i++].SetCellValue(level.Length>0? level[0] : string.Empty);
                row.Cells[i++].SetCellValue(level.Length>1? level[1] : string.Empty);
                row.Cells[i++].SetCellValue(level.Length > 2 ? level[2] : string.Empty);
                row.Cells[i++].SetCellValue(prodInfo.ProdCustomNo);
                row.Cells[i++].SetCellValue(prodInfo.ProdName);
                row.Cells[i++].SetCellValue(prodInfo.Unit);
                row.Cells[i++].SetCellValue(prodInfo.DescItem);
                // Skips the warehouse column (index 7), which gets no value here.
                i++;
                // A missing current quantity is written as 0, while missing prices and limits are
                // written as empty text.
                row.Cells[i++].SetCellValue(prodInfo.NowQuantity.GetValueOrDefault().ToString());
                row.Cells[i++].SetCellValue(prodInfo.OrderPrice.HasValue ? prodInfo.OrderPrice.Value.ToString() : string.Empty);
                row.Cells[i++].SetCellValue(prodInfo.SalePrice.HasValue ? prodInfo.SalePrice.Value.ToString() : string.Empty);
                row.Cells[i++].SetCellValue(prodInfo.ProBarcode);
                // The lower limit comes before the upper limit, matching the order in ProdColumn.
                row.Cells[i++].SetCellValue(prodInfo.LowerQuantity.HasValue ? prodInfo.LowerQuantity.Value.ToString() : string.Empty);
                row.Cells[i++].SetCellValue(prodInfo.UpperQuantity.HasValue ? prodInfo.UpperQuantity.Value.ToString() : string.Empty);
                row.Cells[i++].SetCellValue(prodInfo.Remarks);
                row.Cells[i++].SetCellValue(prodInfo.PropValue1);
                row.Cells[i++].SetCellValue(prodInfo.PropValue2);
                row.Cells[i++].SetCellValue(prodInfo.PropValue3);
                row.Cells[i++].SetCellValue(prodInfo.PropValue4);
                row.Cells[i++].SetCellValue(prodInfo.PropValue5);
                rowIndex++;
            }
        }

        protected override bool CanImport()
        {
            return ViewHelper.IsCheckBillFinished(SelfView);
        }
        #region 导入

        /// <summary>
        /// Runs in two passes. The first validates every row and collects the accepted products.
        /// The second saves new categories, fills in category and warehouse data, and sends the
        /// whole batch in one ImportProdInfo call. Returns true only when at least one product was
        /// imported; ImportResult holds the outcome text in every case.
        /// </summary>
        protected override bool RealImport(IWorkbook workbook, ISheet sheet, string importFileName)
        {
            // Stored products and categories are loaded once. Every row is checked against these
            // snapshots; repeats among rows of this same sheet are caught by the in-sheet lists
            // below.
            var prodInfosInDb = new ObservableCollection<ProdInfo>(_prodInfoService.GetViewList());
            var prodInfosInExcel = new List<ProdInfoEx>();
            var prodLogs = new List<CommonTuple<int, string, bool>>();
            var customNosInExcel = new List<string>();
            var barcodesInExcel = new List<string>();
            var importCusTitles = new List<string>();
            var baseInfosInExcel = new List<string>();
            _catInfosInDb = _prodInfoService.GetProdCategorys().ToList();
            _catInfosInExcelChecked = new List<ProdCategoryInfo>();
            // Counts every row from the first data row to the last, blank ones included; e.g.
            // LastRowNum 503 with data starting at index 4 gives 500 rows.
            if (sheet.LastRowNum - RowIndexOfFirstData + 1 > ExcelConfig.MaxImportCount)
            {
                ImportResult = string.Format("一次最多导入{0}条物品；", ExcelConfig.MaxImportCount);
                return false;
            }
            // The custom field titles of the sheet's header are matched by name to the current
            // custom fields; a title matching none leaves its column unread.
            var header = sheet.GetRow(RowIndexOfHeader);
            for (int i = ColumnIndexOfFirstCustomProp; i <= ColumnIndexOfLastCustomProp; i++)
            {
                // A missing header row yields empty titles, which map to no custom field.
                importCusTitles.Add(header == null ? string.Empty : GetCellvalue(header.GetCell(i)));
            }
            var customPropInfos = _customPropInfos ?? new List<CustomPropInfo>();
            // Pairs each title with the position of the custom field of the same name. E.g. if the
            // second custom column is titled like the first custom field, its pair holds 0 and
            // that column later fills PropValue1.
            var cusTitleIndexes = importCusTitles.Select(t => Tuple.Create(t, t.IsNullOrEmpty() ? -1 : customPropInfos.IndexOf(customPropInfos.FirstOrDefault(x => x.PropName == t)))).ToList();
            var mainFeildDuplicateRows = new List<int>();
            // New products are numbered by the product rule, on from today's highest number.
            var today = DateTime.Today;
            // serialNo is the highest number already used today. Each new product pre-increments
            // it, so rows that are skipped, or that overwrite a stored product, use no number.
            var serialNo = _serialNumService.GetCurrentMaxPrimarySerialNoForImport(SystemModule.Product, today);
            for (int rowIndex = RowIndexOfFirstData; rowIndex <= sheet.LastRowNum; rowIndex++)
            {
                var row = sheet.GetRow(rowIndex);
                // Rows that are absent, or whose ColumnCount cells are all empty, are skipped
                // silently and get no log line.
                if (row == null || Enumerable.Range(0, ColumnCount).All(i => GetCellvalue(row.GetCell(i)).IsNullOrEmpty()))
                {
                    continue;
                }
                // The row is checked before its own number, barcode and main fields join the
                // in-sheet lists, so it is compared only with earlier rows. Those lists also take
                // the values of rows that fail, so a later copy of a faulty row is still flagged
                // as a repeat.
                var log = CheckImportProdInfo(row, prodInfosInDb, baseInfosInExcel, customNosInExcel, barcodesInExcel, importCusTitles);
                prodLogs.Add(new CommonTuple<int, string, bool>(rowIndex, log.Log.ToString(), log.HasError));
                var prodInfoEx = ConvertExeclRowToProd(row, cusTitleIndexes);
                var prodInfo = prodInfoEx.ProdInfo;
                // Empty numbers and barcodes are not listed, so several rows can leave them blank
                // without counting as repeats.
                if (prodInfo.ProdCustomNo.IsNotNullOrEmpty())
                {
                    customNosInExcel.Add(prodInfo.ProdCustomNo);
                }
                if (prodInfo.ProBarcode.IsNotNullOrEmpty())
                {
                    barcodesInExcel.Add(prodInfo.ProBarcode);
                }
                // The main-field key joins name, unit and spec with commas, e.g. "Pen,box," for an
                // empty spec. The spec is read from the cell here because ConvertExeclRowToProd
                // sets DescItem only when the cell is filled.
                baseInfosInExcel.Add(string.Format("{0},{1},{2}", prodInfo.ProdName, prodInfo.Unit, GetCellvalue(row.GetCell(ProdColumn.DescItem))));
                // Rows with faulty values are left out, and so are rows repeating the name, unit
                // and spec of another product; a row whose number is in the system overwrites
                // that product.
                if (log.HasError)
                {
                    continue;
                }
                // Repeats of name, unit and spec are not errors, so these rows are kept apart here
                // and their cells are marked after the loop.
                if ((log.DuplicateType & (DuplicateType.MainFeildDuplicateWithDb | DuplicateType.MainFeildDuplicateInExcel)) != 0)
                {
                    mainFeildDuplicateRows.Add(rowIndex);
                    continue;
                }
                // First cannot miss here: this flag is set only when a stored product has the same
                // custom number.
                var prodInDb = (log.DuplicateType & DuplicateType.CustomNumDuplicateWithDb) != 0
                    ? prodInfosInDb.First(x => x.ProdCustomNo == prodInfo.ProdCustomNo)
                    : null;
                if (prodInDb != null)
                {
                    // An existing product keeps its Id, its system number and its supplier
                    // numbers, so the row replaces its other fields.
                    prodInfo.Id = prodInDb.Id;
                    prodInfo.ProdNo = prodInDb.ProdNo;
                    prodInfo.SupplierNos = prodInDb.SupplierNos;
                }
                else
                {
                    prodInfo.ProdNo = _serialNumService.GetPrimaryNoForImport(SystemModule.Product, today, ++serialNo);
                }
                prodInfosInExcel.Add(prodInfoEx);
            }
            SetMainFeildCellColor(sheet, mainFeildDuplicateRows);

            // Categories built while checking rows are saved in one call before the products. This
            // includes categories from rows that later failed on product fields, because the
            // category check runs before the product checks.
            var newCategories = _catInfosInExcelChecked.Where(x => x.Id == 0).ToList();
            if (newCategories.Any())
            {
                _prodInfoService.ImportProdCategory(newCategories);
            }
            var prodInfos = new List<ProdInfo>();
            // Warehouse records are read once; HandleWarehouse matches them to products.
            var warehouseInfosInDb = _warehouseInfoService.GetList().ToList();
            var notifyWarehouseInfos = new List<WarehouseInfo>();
            foreach (var prodInfoEx in prodInfosInExcel)
            {
                var prodInfo = prodInfoEx.ProdInfo;
                // At this point the product holds the name of its deepest filled level.
                // GetCategory looks it up without reloading, first among stored categories and
                // then among the sheet's new ones. CategoryName then becomes the full path.
                prodInfo.CategoryInfo = GetCategory(prodInfo.CategoryName, false);
                prodInfo.CatCode = prodInfo.CategoryInfo.CatCode;
                prodInfo.CategoryName = prodInfo.CategoryInfo.CategoryFullName;
                HandleWarehouse(prodInfo, warehouseInfosInDb, ref notifyWarehouseInfos);
                prodInfos.Add(prodInfo);
            }
            if (prodInfos.Any())
            {
                // Products and warehouse records go to the service together, and only when at
                // least one row passed.
                _prodInfoService.ImportProdInfo(prodInfos, notifyWarehouseInfos);
            }

            var result = new System.Text.StringBuilder();
            // The text starts with the imported count, then adds one line for each row that has
            // any message, errors and notices alike. Rows are numbered from 1, so row index 4 is
            // shown as row 5.
            result.AppendFormat(LanguageReader.GetValue("ImportCustomerSuccessfullyMsg"), prodInfos.Count);
            foreach (var prodLog in prodLogs.Where(x => x.Second.IsNotNullOrEmpty()))
            {
                result.AppendLine();
                result.AppendFormat("第{0}行：{1}", prodLog.First + 1, prodLog.Second);
            }
            ImportResult = result.ToString();
            return prodInfos.Any();
        }

        /// <summary>
        /// Checks one row field by field and returns its log. Every failing check adds a message
        /// and marks the offending cell, so one row can report several problems. The row's marks
        /// are reset first, so only this check's marks remain.
        /// </summary>
        private ImportLog CheckImportProdInfo(IRow currentRow, ObservableCollection<ProdInfo> prodInfosInDb, List<string> baseInfosInExcel, List<string> customNosInExcel, List<string> barcodesInExcel, List<string> customPropTitlesInExcel)
        {
            var log = new ImportLog();
            try
            {
                SetRowForeDefault(currentRow);

                #region 类目
                // Also fills the row's level-name fields and may add new categories to the checked
                // list.
                CheckImportCateInfo(currentRow, log);
                #endregion

                #region 物品信息

                #region 物品编号
                var cellNo = currentRow.GetCell(ProdColumn.ProdCustomNo);
                string prodCustomNo = GetCellvalue(cellNo);
                if (!string.IsNullOrEmpty(prodCustomNo))
                {
                    if (prodCustomNo.Length > 30)
                    {
                        log.AddErrorLog("“物品编号”最长为30字符；");
                        SetCellFore(cellNo, 10);
                    }
                    // A number that is already stored is only a notice: RealImport then overwrites
                    // that product instead of creating a new one.
                    if (prodInfosInDb.Any(x => x.ProdCustomNo == prodCustomNo))
                    {
                        log.AddDuplicateLog("系统里已存在该物品（物品编号不能重复）;", DuplicateType.CustomNumDuplicateWithDb);
                    }
                    // A number repeated within the sheet is an error for the second row and any
                    // later row carrying it.
                    if (customNosInExcel.Any(x => x == prodCustomNo))
                    {
                        log.AddErrorLog("导入表里面的“物品编号”重复；");
                        SetCellFore(cellNo, 10);
                    }
                }
                #endregion

                #region 物品名称
                // Name and unit are required; the spec may be empty.
                var cellProdName = currentRow.GetCell(ProdColumn.ProdName);
                var prodName = GetCellvalue(cellProdName);
                if (string.IsNullOrEmpty(prodName))
                {
                    log.AddErrorLog("“物品名称”为必填项；");
                }
                else if (prodName.Length > 30)
                {
                    log.AddErrorLog("“物品名称”最长为30字符；");
                    SetCellFore(cellProdName, 10);
                }
                #endregion

                #region 单位
                var cellUnit = currentRow.GetCell(ProdColumn.Unit);
                string unit = GetCellvalue(cellUnit);
                if (string.IsNullOrEmpty(unit))
                {
                    log.AddErrorLog("“单位”为必填项；");
                }
                else if (unit.Length > 10)
                {
                    log.AddErrorLog("“单位”最长为10字符；");
                    SetCellFore(cellUnit, 10);
                }
                #endregion

                #region 规格型号
                var cellDestItem = currentRow.GetCell(ProdColumn.DescItem);
                string descItem = GetCellvalue(cellDestItem);
                if (descItem.IsNotNullOrEmpty() && descItem.Length > 1000)
                {
                    log.AddErrorLog("“规格型号”最长为1000字符；");
                    SetCellFore(cellDestItem, 10);
                }
                #endregion

                #region 重复
                bool haveSameNo = !string.IsNullOrEmpty(prodCustomNo) &&
                                  prodInfosInDb.Any(x => x.ProdCustomNo == prodCustomNo);
                //物品编号在数据库里已存在，不用判断是否跟数据库里的主信息重复了，因为物品编号不能重复
                if (!haveSameNo)
                {
                    // Builds the same key RealImport stores. Stored products are keyed the same
                    // way, and string.Format writes a null spec as empty text, so a stored product
                    // without a spec matches a row with an empty spec cell.
                    string prodBaseInfo = string.Format("{0},{1},{2}", prodName, unit, descItem);
                    if (prodInfosInDb.Any(x => string.Format("{0},{1},{2}", x.ProdName, x.Unit, x.DescItem) == prodBaseInfo))
                    {
                        log.AddDuplicateLog(MainFeildDuplicateWithDbMsg, DuplicateType.MainFeildDuplicateWithDb);
                    }
                    // Matching an earlier sheet row is also only a notice; RealImport skips the
                    // row and marks its three cells.
                    if (prodBaseInfo.IsNotNullOrEmpty() && baseInfosInExcel.Any(x => x == prodBaseInfo))
                    {
                        log.AddDuplicateLog(MainFeildDuplicateInExcelMsg, DuplicateType.MainFeildDuplicateInExcel);
                    }
                }

                #endregion

                #endregion

                #region 库存
                var cellNowQuantity = currentRow.GetCell(ProdColumn.NowQuantity);
                string nowQuantity = GetCellvalue(cellNowQuantity);
                if (!string.IsNullOrEmpty(nowQuantity))
                {
                    double currentQuantity = -1;
                    // Text that does not parse, is longer than 14 characters or is negative gets
                    // the first message. The digit check runs only after a successful parse, so
                    // 99999999999 (11 integer digits) gets the second message.
                    if (!double.TryParse(nowQuantity, out currentQuantity))
                    {
                        log.AddErrorLog("“当前库存”只能是非负数且最多14字符；");
                        SetCellFore(cellNowQuantity, 10);
                    }
                    else
                    {
                        if (nowQuantity.Length > 14 || currentQuantity < 0)
                        {
                            log.AddErrorLog("“当前库存”只能是非负数且最多14字符；");
                            SetCellFore(cellNowQuantity, 10);
                        }
                        // The length-and-sign message and the digit message can both be logged for
                        // the same value.
                        if (!_nowQuantityValidator.Validate(nowQuantity, null).IsValid)
                        {
                            log.AddErrorLog("“当前库存”整数部分不能超过10位，小数点后不能超过3位；");
                            SetCellFore(cellNowQuantity, 10);
                        }
                    }
                }
                #endregion

                #region 采购价
                // A price only needs to parse, be at most 14 characters long and be non-negative.
                var cellOrderPrice = currentRow.GetCell(ProdColumn.OrderPrice);
                var orderPrice = GetCellvalue(cellOrderPrice);
                if (!string.IsNullOrEmpty(orderPrice))
                {
                    double tempOrderPrice;
                    if (!double.TryParse(orderPrice, out tempOrderPrice))
                    {
                        log.AddErrorLog("“采购价”只能是数字且最多14个字符；");
                        SetCellFore(cellOrderPrice, 10);
                    }
                    else if (orderPrice.Length > 14 || tempOrderPrice < 0)
                    {
                        log.AddErrorLog("“采购价”只能是数字且最多14个字符；");
                        SetCellFore(cellOrderPrice, 10);
                    }
                }
                #endregion

                #region 销售价
                // Same rules as for the purchase price.
                var cellSalePrice = currentRow.GetCell(ProdColumn.SalePrice);
                var salePrice = GetCellvalue(cellSalePrice);
                if (!string.IsNullOrEmpty(salePrice))
                {
                    double tempSalePrice;
                    if (!double.TryParse(salePrice, out tempSalePrice))
                    {
                        log.AddErrorLog("“销售价”只能是数字且最多14个字符；");
                        SetCellFore(cellSalePrice, 10);
                    }
                    else if (salePrice.Length > 14 || tempSalePrice < 0)
                    {
                        log.AddErrorLog("“销售价”只能是数字且最多14个字符；");
                        SetCellFore(cellSalePrice, 10);
                    }
                }
                #endregion

                #region 商品条码
                var cellBarcode = currentRow.GetCell(ProdColumn.ProBarcode);
                string prodBarcode = GetCellvalue(cellBarcode);
                if (!string.IsNullOrEmpty(prodBarcode))
                {
                    if (prodBarcode.Length > 30)
                    {
                        log.AddErrorLog("“商品条码”最长为30字符；");
                        SetCellFore(cellBarcode, 10);
                    }
                    // A barcode repeated within the sheet is an error even when both rows
                    // overwrite stored products.
                    if (barcodesInExcel.Any(x => x == prodBarcode))
                    {
                        log.AddErrorLog("导入表里的“商品条码”重复；");
                        SetCellFore(cellBarcode, 10);
                    }

                    // With no custom number, any stored product holding this barcode is a
                    // conflict. With a number, the stored product of that same number is ignored,
                    // since the row replaces it. E.g. a row numbered P1 with barcode 123 passes
                    // when the stored P1 already has 123, but fails when stored P2 has it.
                    if (string.IsNullOrEmpty(prodCustomNo))
                    {
                        if (prodInfosInDb.Any(x => x.ProBarcode == prodBarcode))
                        {
                            log.AddErrorLog("系统里已存在该“商品条码”；");
                            SetCellFore(cellBarcode, 10);
                        }
                    }
                    else
                    {
                        if (prodInfosInDb.Any(x => x.ProdCustomNo != prodCustomNo && x.ProBarcode == prodBarcode))
                        {
                            log.AddErrorLog("系统里已存在该“商品条码”；");
                            SetCellFore(cellBarcode, 10);
                        }
                    }
                }
                #endregion
                #region 仓库信息
                // Checks the upper and lower stock limits.
                CheckWarehouseInfo(currentRow, log);
                #endregion

                var cellRemarks = currentRow.GetCell(ProdColumn.Remarks);
                string remarks = GetCellvalue(cellRemarks);
                if (!string.IsNullOrEmpty(remarks) && remarks.Length > 2000)
                {
                    log.AddErrorLog("“备注”最长为2000字符；");
                    SetCellFore(cellRemarks, 10);
                }

                #region 自定义字段

                // Checks as many custom columns as CustomPropInfo.GetCount returns for this
                // module, starting at PropValue1. The message names each column by its header
                // title, which uses the same index i.
                for (int i = 0; i < CustomPropInfo.GetCount(Module); i++)
                {
                    var cellCus = currentRow.GetCell(i + ProdColumn.PropValue1);
                    var valueCus = GetCellvalue(cellCus);
                    if (valueCus.IsNotNullOrEmpty() && valueCus.Length > 1000)
                    {
                        log.AddErrorLog(string.Format("自定义字段“{0}”内容最长为1000字符；", customPropTitlesInExcel[i]));
                        SetCellFore(cellCus, 10);
                    }
                }
                #endregion
            }
            catch (System.Exception)
            {
                log.AddErrorLog("该行单元格受损，建议您重新下载物品导入模板；");
            }
            return log;
        }

        /// <summary>
        /// 检查仓库信息，并且设置单元格文本颜色代表错误
        /// </summary>
        /// <param name="currentRow">当前行</param>
        private void CheckWarehouseInfo(IRow currentRow, ImportLog log)
        {
            //库存上限
            double upperQuantity = -1;
            // A limit keeps -1 only while its cell is empty, because double.TryParse overwrites
            // its out value on every attempt; the ordering test below relies on that.
            double lowerQuantity = -1;
            // The upper limit must parse, be at most 14 characters and not be negative; zero is
            // refused separately, so only values above zero pass.
            var cellWarehouse = currentRow.GetCell(ProdColumn.UpperQuantity);
            var upperQuantityValue = GetCellvalue(cellWarehouse);
            if (!string.IsNullOrEmpty(upperQuantityValue))
            {
                if (!double.TryParse(upperQuantityValue, out upperQuantity))
                {
                    log.AddErrorLog("“库存上限”只能是正数且最多14字符；");
                    SetCellFore(cellWarehouse, 10);
                }
                else
                {
                    if (upperQuantityValue.Length > 14 || upperQuantity < 0)
                    {
                        log.AddErrorLog("“库存上限”只能是正数且最多14字符；");
                        SetCellFore(cellWarehouse, 10);
                    }
                    if (upperQuantity == 0)
                    {
                        log.AddErrorLog("“库存上限”不能为0；");
                        SetCellFore(cellWarehouse, 10);
                    }
                }
            }
            //库存下限
            cellWarehouse = currentRow.GetCell(ProdColumn.LowerQuantity);
            // The lower limit follows the same rules.
            var lowerQuantityValue = GetCellvalue(cellWarehouse);
            if (!string.IsNullOrEmpty(lowerQuantityValue))
            {
                if (!double.TryParse(lowerQuantityValue, out lowerQuantity))
                {
                    log.AddErrorLog("“库存下限”只能是正数且最多14字符；");
                    SetCellFore(cellWarehouse, 10);
                }
                else
                {
                    if (lowerQuantityValue.Length > 14 || lowerQuantity < 0)
                    {
                        log.AddErrorLog("“库存下限”只能是正数且最多14字符；");
                        SetCellFore(cellWarehouse, 10);
                    }
                    if (lowerQuantity == 0)
                    {
                        log.AddErrorLog("“库存下限”不能为0；");
                        SetCellFore(cellWarehouse, 10);
                    }
                }
                // Runs only when both cells were filled; e.g. upper 5 with lower 10 is an error,
                // marked on the lower-limit cell.
                if (upperQuantity != -1 && lowerQuantity != -1 && upperQuantity < lowerQuantity)
                {
                    log.AddErrorLog("“库存下限”不能高于“库存上限”；");
                    SetCellFore(cellWarehouse, 10);
                    SetCellFore(cellWarehouse, 10);
                }
            }
        }
        /// <summary>
        /// 添加仓库信息
        /// </summary>
        /// <param name="prodInfo"></param>
        /// <param name="warehouseInfosInDb"></param>
        private void HandleWarehouse(ProdInfo prodInfo, IList<WarehouseInfo> warehouseInfosInDb, ref List<WarehouseInfo> notifyWarehouseInfos)
        {
            // Matched on UsingProdNo; with no match, a new record is made for that number.
            var warehouseInDb = warehouseInfosInDb.FirstOrDefault(info => info.FK_PROD_NO == prodInfo.UsingProdNo);
            if (warehouseInDb == null)
            {
                warehouseInDb = WarehouseInfo.New();
                warehouseInDb.FK_PROD_NO = prodInfo.UsingProdNo;
            }

            // An empty limit cell gives null here, so overwriting a product clears its stored
            // limit.
            warehouseInDb.UpperQuantity = prodInfo.UpperQuantity;
            warehouseInDb.LowerQuantity = prodInfo.LowerQuantity;
            notifyWarehouseInfos.Add(warehouseInDb);
            prodInfo.NowQuantity = warehouseInDb.NowQuantity.GetValueOrDefault();
        }
       
        /// <summary>
        /// Validates the three category levels from the top down. For each level that passes, it
        /// makes sure a category object for that level is in _catInfosInExcelChecked, building new
        /// ones through ConvertExeclRowToCat. If level 1 fails, its code stays empty, which turns
        /// off the child-count check at level 2.
        /// </summary>
        private void CheckImportCateInfo(IRow currentRow, ImportLog log)
        {
            try
            {
                #region 一级类目验证
                SetRowForeDefault(currentRow);
                _catLevel1 = GetCellvalue(currentRow.GetCell(ProdColumn.CatLevel1));
                _catLevel2 = GetCellvalue(currentRow.GetCell(ProdColumn.CatLevel2));
                _catLevel3 = GetCellvalue(currentRow.GetCell(ProdColumn.CatLevel3));
                string catCode1 = string.Empty;
                string catCode2 = string.Empty;
                if (_catLevel1.IsNullOrEmpty())
                {
                    log.AddErrorLog("“一级类目”为必填项；");
                }
                else
                {
                    bool passCheckLevel1 = true;
                    // A row that uses this name together with a level 2 or 3 fails level 1, so no
                    // category is built for it.
                    if (_catLevel1 == "其他")
                    {
                        if (_catLevel2.IsNotNullOrEmpty() || _catLevel3.IsNotNullOrEmpty())
                        {
                            log.AddErrorLog("“其他”不能有下级类目；");
                            passCheckLevel1 = false;
                            SetCellFore(currentRow.GetCell(ProdColumn.CatLevel1), 10);
                        }
                    }
                    //检查类目个数上限
                    if (_catInfosInDb.All(x => x.CategoryName != _catLevel1) &&
                        _catInfosInExcelChecked.All(x => x.CategoryName != _catLevel1))
                    {
                        // The limit applies only to a new name. Stored level-1 categories plus new
                        // top-level ones from earlier rows must stay below 99; e.g. 98 stored plus
                        // 1 new from an earlier row gives 99, so this row is refused.
                        if (_catInfosInDb.Count(x => x.Level == 1) + _catInfosInExcelChecked.Count(
                            x => x.Id == 0 && x.ParentCatCode == null) >= 99)
                        {
                            log.AddErrorLog("一级类目已超数量上限；");
                            passCheckLevel1 = false;
                            SetCellFore(currentRow.GetCell(ProdColumn.CatLevel1), 10);
                        }
                    }
                    if (_catLevel1.Length > 20)
                    {
                        log.AddErrorLog("“一级类目”最长为20字符；");
                        passCheckLevel1 = false;
                        SetCellFore(currentRow.GetCell(ProdColumn.CatLevel1), 10);
                    }
                    // Names must be unique across all levels: a stored category with the same name
                    // but another path is a conflict. E.g. a stored "Office > Pens" makes a row
                    // with level 1 "Pens" fail, because that row's path is just "Pens".
                    if (_catInfosInDb.Any(x => x.CategoryName == _catLevel1 && x.CategoryFullName != GetCatFullName(1)))
                    {
                        log.AddErrorLog("该行的一级类目与系统中的类目重复；");
                        passCheckLevel1 = false;
                        SetCellFore(currentRow.GetCell(ProdColumn.CatLevel1), 10);
                    }

                    // Same test against categories already accepted from earlier rows.
                    if (_catInfosInExcelChecked.Any(x => x.CategoryName == _catLevel1 && x.CategoryFullName != GetCatFullName(1)))
                    {
                        log.AddErrorLog("该行的一级类目与导入表中的类目重复；");
                        passCheckLevel1 = false;
                        SetCellFore(currentRow.GetCell(ProdColumn.CatLevel1), 10);
                    }
                    if (passCheckLevel1)
                    {
                        // Reuses the object an earlier row produced, so a category shared by many
                        // rows is built and saved once.
                        var cat1 = _catInfosInExcelChecked.FirstOrDefault(x => x.CategoryName == _catLevel1);
                        if (cat1 == null)
                        {
                            // When the name is stored, the stored object comes back and is added
                            // as well. Only entries with Id 0 count as new when RealImport saves
                            // categories.
                            cat1 = ConvertExeclRowToCat(1, currentRow);
                            if (cat1 != null)
                            {
                                _catInfosInExcelChecked.Add(cat1);
                            }
                        }
                        if (cat1 != null)
                        {
                            // catCode1 stays empty when level 1 failed or nothing was found for
                            // it, which skips the level-2 count check below.
                            catCode1 = cat1.CatCode;
                        }
                    }
                }
                #endregion

                #region 二级类目验证
                if (_catLevel2.IsNullOrEmpty())
                {
                    // Level 2 may be empty only when level 3 is empty too.
                    if (_catLevel3.IsNotNullOrEmpty())
                    {
                        log.AddErrorLog("已填写“三级类目”，“二级类目”为必填项；");
                    }
                }
                else
                {
                    bool passCheckLevel2 = true;
                    //检查类目个数上限
                    if (!string.IsNullOrEmpty(catCode1))
                    {
                        if (_catInfosInDb.All(x => x.CategoryName != _catLevel2) && _catInfosInExcelChecked.All(x => x.CategoryName != _catLevel2))
                        {
                            // Counts the stored and new children of the level-1 code; with 99 of
                            // them, a new level-2 name is refused.
                            if (_catInfosInDb.Count(x => x.ParentCatCode == catCode1) + _catInfosInExcelChecked.Count(x => x.Id == 0 && x.ParentCatCode == catCode1) >= 99)
                            {
                                log.AddErrorLog("二级类目已超数量上限；");
                                passCheckLevel2 = false;
                                SetCellFore(currentRow.GetCell(ProdColumn.CatLevel2), 10);
                            }
                        }
                    }
                    if (_catLevel2.Length > 20)
                    {
                        log.AddErrorLog("“二级类目”最长为20字符；");
                        passCheckLevel2 = false;
                        SetCellFore(currentRow.GetCell(ProdColumn.CatLevel2), 10);
                    }
                    // The path for level 2 is "level1 > level2", so the same name under another
                    // parent is a conflict.
                    if (_catInfosInDb.Any(x => x.CategoryName == _catLevel2 && x.CategoryFullName != GetCatFullName(2)))
                    {
                        log.AddErrorLog("该行的二级类目与系统中的类目重复；");
                        passCheckLevel2 = false;
                        SetCellFore(currentRow.GetCell(ProdColumn.CatLevel2), 10);
                    }
                    if (_catInfosInExcelChecked.Any(x => x.CategoryName == _catLevel2 && x.CategoryFullName != GetCatFullName(2)))
                    {
                        log.AddErrorLog("该行的二级类目与导入表中的类目重复；");
                        passCheckLevel2 = false;
                        SetCellFore(currentRow.GetCell(ProdColumn.CatLevel2), 10);
                    }
                    if (passCheckLevel2)
                    {
                        var cat2 = _catInfosInExcelChecked.FirstOrDefault(x => x.CategoryName == _catLevel2);
                        if (cat2 == null)
                        {
                            cat2 = ConvertExeclRowToCat(2, currentRow);
                            if (cat2 != null)
                            {
                                _catInfosInExcelChecked.Add(cat2);
                            }
                        }
                        if (cat2 != null)
                        {
                            catCode2 = cat2.CatCode;
                        }
                    }
                }
                #endregion

                #region 三级目验证
                if (_catLevel3.IsNotNullOrEmpty())
                {
                    bool passCheckLevel3 = true;
                    if (_catInfosInDb.All(x => x.CategoryName != _catLevel3) &&
                        _catInfosInExcelChecked.All(x => x.CategoryName != _catLevel3))
                    {
                        // Counts the children under the level-2 code found above.
                        int count = _catInfosInDb.Count(x => x.ParentCatCode == catCode2) +
                                    _catInfosInExcelChecked.Count(x => x.Id == 0 && x.ParentCatCode == catCode2);
                        if (count >= 99)
                        {
                            log.AddErrorLog("三级类目已超数量上限；");
                            passCheckLevel3 = false;
                            SetCellFore(currentRow.GetCell(ProdColumn.CatLevel3), 10);
                        }
                    }
                    if (_catLevel3.Length > 20)
                    {
                        log.AddErrorLog("“三级类目”最长为20字符；");
                        passCheckLevel3 = false;
                        SetCellFore(currentRow.GetCell(ProdColumn.CatLevel3), 10);
                    }
                    if (_catInfosInDb.Any(x => x.CategoryName == _catLevel3 && x.CategoryFullName != GetCatFullName(3)))
                    {
                        log.AddErrorLog("该行的三级类目与系统中的类目重复；");
                        passCheckLevel3 = false;
                        SetCellFore(currentRow.GetCell(ProdColumn.CatLevel3), 10);
                    }
                    if (_catInfosInExcelChecked.Any(x => x.CategoryName == _catLevel3 && x.CategoryFullName != GetCatFullName(3)))
                    {
                        log.AddErrorLog("该行的三级类目与导入表中的类目重复；");
                        passCheckLevel3 = false;
                        SetCellFore(currentRow.GetCell(ProdColumn.CatLevel3), 10);
                    }
                    if (passCheckLevel3)
                    {
                        // Level 3 only needs to be in the list; its code is not used further for
                        // this row.
                        if (_catInfosInExcelChecked.All(x => x.CategoryName != _catLevel3))
                        {
                            var cat3 = ConvertExeclRowToCat(3, currentRow);
                            if (cat3 != null)
                            {
                                _catInfosInExcelChecked.Add(cat3);
                            }
                        }
                    }
                }
                #endregion
            }
            catch (System.Exception)
            {
                // As in CheckImportProdInfo, a broken cell ends the category check with one error.
                log.AddErrorLog("该行单元格受损，建议您重新下载物品导入模板；");
            }
        }

        /// <summary>
        /// Returns the category object for the requested level, resolving each level above it
        /// first. A name found among stored categories, or else among accepted sheet categories, is
        /// reused. Otherwise a new object is built under the level above, takes its IsDemo value
        /// and gets a fresh code. Returns null when the requested level's cell is empty, or when a
        /// new level 2 or 3 has no resolved parent.
        /// </summary>
        private ProdCategoryInfo ConvertExeclRowToCat(int level, IRow currentRow)
        {
            ProdCategoryInfo levelInfo1 = null;//预备的一级类目
            ProdCategoryInfo levelInfo2 = null;//预备的二级类目
            ProdCategoryInfo levelInfo3 = null;//预备的三级类目
            if (_catLevel1.IsNotNullOrEmpty())
            {
                var levelInfoInDb1 = _catInfosInDb.FirstOrDefault(p => p.CategoryName == _catLevel1);
                if (levelInfoInDb1 == null)
                {
                    levelInfoInDb1 = _catInfosInExcelChecked.FirstOrDefault(p => p.CategoryName == _catLevel1);
                }
                if (levelInfoInDb1 == null)
                {
                    levelInfo1 = ProdCategoryInfo.New();
                    levelInfo1.Level = 1;
                    // A top-level code is generated with ProdCategoryInfo.AllCategoryInfo as its
                    // parent.
                    levelInfo1.CatCode = GenerateCatCode(levelInfo1, ProdCategoryInfo.AllCategoryInfo);
                    levelInfo1.CategoryName = _catLevel1;
                    levelInfo1.CategoryFullName = GetCatFullName(levelInfo1.Level);
                }
                else
                {
                    levelInfo1 = levelInfoInDb1;
                }
                if (level == 1)
                {
                    return levelInfo1;
                }
            }
            if (_catLevel2.IsNotNullOrEmpty())
            {
                var levelInfoInDb2 = _catInfosInDb.FirstOrDefault(p => p.CategoryName == _catLevel2);
                if (levelInfoInDb2 == null)
                {
                    levelInfoInDb2 = _catInfosInExcelChecked.FirstOrDefault(p => p.CategoryName == _catLevel2);
                }
                if (levelInfoInDb2 == null && levelInfo1 != null)
                {
                    levelInfo2 = ProdCategoryInfo.New();
                    levelInfo2.ParentCatCode = levelInfo1.CatCode;
                    levelInfo2.ParentCategoryInfo = levelInfo1;
                    levelInfo2.IsDemo = levelInfo1.IsDemo;
                    levelInfo2.Level = 2;
                    levelInfo2.CatCode = GenerateCatCode(levelInfo2, levelInfo1);
                    levelInfo2.CategoryName = _catLevel2;
                    levelInfo2.CategoryFullName = GetCatFullName(levelInfo2.Level);
                }
                else
                {
                    levelInfo2 = levelInfoInDb2;
                }
                if (level == 2)
                {
                    return levelInfo2;
                }
            }
            if (_catLevel3.IsNotNullOrEmpty())
            {
                var levelInfoInDb3 = _catInfosInDb.FirstOrDefault(p => p.CategoryName == _catLevel3);
                if (levelInfoInDb3 == null)
                {
                    levelInfoInDb3 = _catInfosInExcelChecked.FirstOrDefault(p => p.CategoryName == _catLevel3);
                }
                if (levelInfoInDb3 == null && levelInfo2 != null)
                {
                    levelInfo3 = ProdCategoryInfo.New();
                    levelInfo3.ParentCatCode = levelInfo2.CatCode;
                    levelInfo3.ParentCategoryInfo = levelInfo2;
                    levelInfo3.IsDemo = levelInfo2.IsDemo;
                    levelInfo3.Level = 3;
                    levelInfo3.CatCode = GenerateCatCode(levelInfo3, levelInfo2);
                    levelInfo3.CategoryName = _catLevel3;
                    levelInfo3.CategoryFullName = GetCatFullName(levelInfo3.Level);
                }
                else
                {
                    levelInfo3 = levelInfoInDb3;
                }
                if (level == 3)
                {
                    return levelInfo3;
                }
            }
            return null;
        }

        /// <summary>
        /// Joins the current row's level names with " &gt; " up to the given level; e.g. level 2
        /// with A and B gives "A &gt; B". Any other level gives null.
        /// </summary>
        private string GetCatFullName(int level)
        {
            switch (level)
            {
                case 1:
                    return _catLevel1;
                case 2:
                    return string.Format("{0} > {1}", _catLevel1, _catLevel2);
                case 3:
                    return string.Format("{0} > {1} > {2}", _catLevel1, _catLevel2, _catLevel3);
            }
            return null;
        }

        private string GenerateCatCode(ProdCategoryInfo info, ProdCategoryInfo parentInfo)
        {
            // The service knows only stored codes, so a code already handed to a new category of
            // this sheet moves on to the next free slot of the level.
            var code = _prodInfoService.GenerateCatCode(info, parentInfo);
            // Each level owns two of the six digits, so a clash adds 10000 at level 1, 100 at
            // level 2 and 1 at level 3. E.g. a level-2 code 010300 already taken by an earlier
            // sheet category becomes 010400.
            var step = info.Level <= 1 ? 10000 : info.Level == 2 ? 100 : 1;
            while (_catInfosInExcelChecked.Any(x => x.CatCode == code) || _catInfosInDb.Any(x => x.CatCode == code))
            {
                // Only the first six characters are parsed, and the result is padded back to six
                // digits.
                code = (int.Parse(code.Substring(0, 6)) + step).ToString("D6");
            }
            return code;
        }

        /// <summary>
        /// Finds a category by name, stored ones first and then those accepted from the sheet; an
        /// empty name gives null. With isNeddFlush true, the stored list is reloaded from the
        /// service before the lookup.
        /// </summary>
        private ProdCategoryInfo GetCategory(string categoryName, bool isNeddFlush = true)
        {
            ProdCategoryInfo info = null;
            if (string.IsNullOrEmpty(categoryName))
            {
                return info;
            }
            if (isNeddFlush)
            {
                _catInfosInDb = _prodInfoService.GetProdCategorys().ToList();
            }
            info = _catInfosInDb.FirstOrDefault(x => x.CategoryName == categoryName) ??
                   _catInfosInExcelChecked.FirstOrDefault(x => x.CategoryName == categoryName);
            return info;
        }

        /// <summary>
        /// Builds a product from the row's cells without validating them; RealImport keeps the
        /// result only for rows whose check passed. Numbers are read with decimal.TryParse, and an
        /// empty cell leaves the matching price or limit null.
        /// </summary>
        private ProdInfoEx ConvertExeclRowToProd(IRow currentRow, List<Tuple<string, int>> importCusTitles)
        {
            var prodInfoEx = new ProdInfoEx();
            prodInfoEx.ProdInfo = ProdInfo.New(null, true);
            var prodInfo = prodInfoEx.ProdInfo;
            var level1 = GetCellvalue(currentRow.GetCell(ProdColumn.CatLevel1));
            var level2 = GetCellvalue(currentRow.GetCell(ProdColumn.CatLevel2));
            var level3 = GetCellvalue(currentRow.GetCell(ProdColumn.CatLevel3));
            // Keeps the deepest filled level; e.g. levels A, B and empty give B. RealImport later
            // replaces it with the full path.
            var categoryName = string.IsNullOrEmpty(level3) ? string.IsNullOrEmpty(level2) ? level1 : level2 : level3;
            prodInfo.CategoryName = categoryName;
            prodInfo.ProdCustomNo = GetCellvalue(currentRow.GetCell(ProdColumn.ProdCustomNo));
            prodInfo.ProdName = GetCellvalue(currentRow.GetCell(ProdColumn.ProdName));
            prodInfo.Unit = GetCellvalue(currentRow.GetCell(ProdColumn.Unit));
            string descItem = GetCellvalue(currentRow.GetCell(ProdColumn.DescItem));
            // When the cell is empty, DescItem keeps the value ProdInfo.New gave it.
            if (descItem.IsNotNullOrEmpty())
            {
                prodInfo.DescItem = descItem;
            }
            prodInfo.OrderPrice = null;
            if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(ProdColumn.OrderPrice))))
            {
                decimal orderPrice;
                decimal.TryParse(GetCellvalue(currentRow.GetCell(ProdColumn.OrderPrice)), out orderPrice);
                prodInfo.OrderPrice = orderPrice;
            }
            prodInfo.SalePrice = null;
            if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(ProdColumn.SalePrice))))
            {
                decimal salePrice;
                decimal.TryParse(GetCellvalue(currentRow.GetCell(ProdColumn.SalePrice)), out salePrice);
                prodInfo.SalePrice = salePrice;
            }
           
            prodInfo.Remarks = GetCellvalue(currentRow.GetCell(ProdColumn.Remarks));
            prodInfo.SaftyInvoke(e => e.ResetObservableCollection());
            prodInfo.UpperQuantity = null;
            prodInfo.LowerQuantity = null;
            if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(ProdColumn.UpperQuantity))))
            {
                decimal upperQuantity;
                decimal.TryParse(GetCellvalue(currentRow.GetCell(ProdColumn.UpperQuantity)), out upperQuantity);
                prodInfo.UpperQuantity = upperQuantity;
            }
            if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(ProdColumn.LowerQuantity))))
            {
                decimal lowerQuantity;
                decimal.TryParse(GetCellvalue(currentRow.GetCell(ProdColumn.LowerQuantity)), out lowerQuantity);
                prodInfo.LowerQuantity = lowerQuantity;
            }
            prodInfo.ProBarcode = GetCellvalue(currentRow.GetCell(ProdColumn.ProBarcode));
            int colIndex = ProdColumn.PropValue1;
            for (int i = 0; i < importCusTitles.Count; i++)
            {
                // Columns whose title matched no custom field (index -1) are skipped. A matched
                // column writes, by reflection, to PropValue(n+1), where n is the field's position
                // in the list, not the column's position.
                if (importCusTitles[i].Item2 >= 0)
                {
                    prodInfo.GetType().GetProperty(string.Format("PropValue{0}", importCusTitles[i].Item2 + 1)).SetValue(prodInfo, GetCellvalue(currentRow.GetCell(colIndex + i)), null);
                }
            }
            return prodInfoEx;
        }
        #endregion

        /// <summary>
        /// For each listed row, marks name, unit and spec, the three cells that form the duplicate
        /// key. The rows come from RealImport's main-field repeats, which were read as non-null
        /// rows.
        /// </summary>
        private void SetMainFeildCellColor(ISheet sheet, IEnumerable<int> rowIndexes)
        {
            foreach (var rowIndex in rowIndexes)
            {
                var row = sheet.GetRow(rowIndex);
                var cellProdName =row.GetCell(ProdColumn.ProdName);
                var cellUnit = row.GetCell(ProdColumn.Unit);
                var cellDestItem = row.GetCell(ProdColumn.DescItem);
                SetCellFore(cellProdName, 10);
                SetCellFore(cellUnit, 10);
                SetCellFore(cellDestItem, 10);
            }
        }
        #region 列
        /// <summary>
        /// Column indexes in sheet order, counted from 0 as the static fields initialise from top
        /// to bottom: categories 0 to 2, custom number 3, warehouse 7, lower limit 12, upper limit
        /// 13, custom fields 15 to 19, and Count 20, one past the last. Moving a field shifts every
        /// index after it, for both import and export.
        /// </summary>
        private static class ProdColumn
        {
            private static int _seed = -1;
            public static readonly int CatLevel1 = ++_seed;
            public static readonly int CatLevel2 = ++_seed;
            public static readonly int CatLevel3 = ++_seed;
            public static readonly int ProdCustomNo = ++_seed;
            public static readonly int ProdName = ++_seed;
            public static readonly int Unit = ++_seed;
            public static readonly int DescItem = ++_seed;
            public static readonly int Warehouse = ++_seed;
            public static readonly int NowQuantity = ++_seed;
            public static readonly int OrderPrice = ++_seed;
            public static readonly int SalePrice = ++_seed;
            public static readonly int ProBarcode = ++_seed;
            public static readonly int LowerQuantity = ++_seed;
            public static readonly int UpperQuantity = ++_seed;
            public static readonly int Remarks = ++_seed;
            public static readonly int PropValue1 = ++_seed;
            public static readonly int PropValue2 = ++_seed;
            public static readonly int PropValue3 = ++_seed;
            public static readonly int PropValue4 = ++_seed;
            public static readonly int PropValue5 = ++_seed;
            public static readonly int Count = ++_seed;
        }
        #endregion
        #endregion
    }
}
