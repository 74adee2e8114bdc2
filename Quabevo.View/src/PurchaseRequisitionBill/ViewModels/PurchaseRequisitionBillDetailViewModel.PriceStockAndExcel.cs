/*
 * Adds to the purchase-requisition detail view model the per-row price and stock lookups, logging
 * of price selector choices, and spreadsheet import and export of the bill. GetCurDecorator
 * queries the purchase-order and product services once per row and remembers the row in
 * ListDecorated; ShowWarehouseInfo reuses it before opening a popup. ImportFromExcel validates
 * fixed cells of the workbook's second sheet and rejects the whole file if any rule fails. Only
 * then does it overwrite header fields and replace all product rows. ExportToExcel fills fixed
 * cells of the export template's first sheet and grows the item block by copying a template row
 * when there are more than ten items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.View.Interface.PurchaseRequisitionBill;
using NPOI.SS.UserModel;
using Quabevo.Special.Theme.Views;
using Quabevo.Module.Bill.Base;
using Quabevo.Core.Common.SOACaller;
using Quabevo.View.Interface;

namespace Quabevo.View.PurchaseRequisitionBill.ViewModels
{
    public partial class PurchaseRequisitionBillDetailViewModel : IPurchaseRequisitionBillDetailViewModel
    {
        #region 加载完导出excel模板才会自动吸附

        /// <summary>
        /// Rows already given stock and price details, so each row queries the services only once.
        /// The check uses List.Contains, so it compares with the item type's Equals.
        /// </summary>
        List<ProdInfoOfPurchaseRequisition> ListDecorated { get; set; }

        /// <summary>
        /// Loads stock levels and the four order-price figures for a row. Rows with no product
        /// number are skipped.
        /// </summary>
        public void GetCurDecorator(object info)
        {
            var proInfo = info as ProdInfoOfPurchaseRequisition;
            if (proInfo == null || proInfo.ProdNo.IsNullOrEmpty())
            {
                return;
            }
            // Created lazily, so it stays null until the first row with a product number is
            // decorated.
            if (ListDecorated == null)
            {
                ListDecorated = new List<ProdInfoOfPurchaseRequisition>();
            }
            if (ListDecorated.Contains(proInfo))
            {
                return;
            }
            // Item1, Item2 and Item3 of the returned tuple are used below as the lowest, highest
            // and latest order prices, in that order.
            var tuple = _purchaseOrderService.GetPriceInfoByProd(proInfo.ProdNo);

            // Stock is looked up with a new ProdInfo carrying only the product number, and the
            // three quantities are copied onto the row.
            var stock = ProdInfoService.GetWarehouseInfo(new ProdInfo() { ProdNo = proInfo.ProdNo });
            proInfo.NowQuantity = stock.NowQuantity;
            proInfo.UpperQuantity = stock.UpperQuantity;
            proInfo.LowerQuantity = stock.LowerQuantity;
            proInfo.MinPrice = new SelectorContent() { Header = "最低订购价：", BodyDecimal = tuple.Item1 };
            proInfo.MaxPrice = new SelectorContent() { Header = "最高订购价：", BodyDecimal = tuple.Item2 };
            proInfo.NewestPrice = new SelectorContent() { Header = "最近订购价：", BodyDecimal = tuple.Item3 };
            // The reference price comes from a separate product lookup; when that lookup returns
            // null, the null-conditional gives a null body instead of throwing.
            proInfo.ReferencePrice = new SelectorContent() { Header = "参考价格：", BodyDecimal = ProdInfoService.GetProdInfo(proInfo.ProdNo)?.ReferencePrice };
            // The row is recorded only after every lookup has returned, so a row whose lookup
            // throws is queried again on the next call.
            ListDecorated.Add(proInfo);
        }

        #endregion

        #region 查库存按钮

        /// <summary>
        /// Loads the row's stock details before opening the popup, so the popup shows current
        /// figures.
        /// </summary>
        public void ShowWarehouseInfo(object info, object popupControl)
        {
            // Logged before the checks, so a click on a row without a product number is still
            // recorded.
            BehaviorLogAttribute.Write("请购单-查库存");
            var prodinfo = info as ProdInfoOfPurchaseRequisition;
            if (prodinfo == null || prodinfo.ProdNo.IsNullOrEmpty())
            {
                return;
            }
            // Goes through the cached lookup, so repeated clicks on the same row make no further
            // service calls.
            GetCurDecorator(info);

            // A non-Popup argument opens nothing, but the row has already been decorated by then.
            var popup = popupControl as Popup;
            if (popup != null)
            {
                popup.IsOpen = true;
            }
        }

        /// <summary>
        /// Attaches a handler to the selector's inner combo box, found by the name
        /// "SelectorComboBox". Throws if that child is missing. Each call adds another handler.
        /// </summary>
        public void RegisterDropDownClosed(object control)
        {
            var selectorControl = control as PriceDropDownSelectorControl;
            var comboBoxcontrol = PriceDropDownSelectorControl.GetVisualChildByName(selectorControl, "SelectorComboBox") as ComboBox;
            comboBoxcontrol.DropDownClosed += ComboBoxcontrolOnDropDownClosed;
        }

        /// <summary>
        /// The choice is identified by header text, so these strings must match the headers set in
        /// GetCurDecorator.
        /// </summary>
        private void ComboBoxcontrolOnDropDownClosed(object sender, EventArgs eventArgs)
        {
            var comboBoxcontrol = sender as ComboBox;
            if (comboBoxcontrol != null)
            {
                var item = comboBoxcontrol.SelectedItem as SelectorContent;
                if (item != null)
                {
                    // Checks run in this order; a header holding none of the three phrases, such
                    // as the reference price, is not logged.
                    if (item.Header.Contains("最近订购价"))
                    {
                        BehaviorLogAttribute.Write("请购单-最近订购价");
                    }
                    else if (item.Header.Contains("最高订购价"))
                    {
                        BehaviorLogAttribute.Write("请购单-最高订购价");
                    }
                    else if (item.Header.Contains("最低订购价"))
                    {
                        BehaviorLogAttribute.Write("请购单-最低订购价");
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of ShowWarehouseInfo; any argument other than a Popup is ignored.
        /// </summary>
        public void CloseWarehouseInfoPanel(object popupControl)
        {
            var popup = popupControl as Popup;
            if (popup != null)
            {
                popup.IsOpen = false;
            }
        }
        #endregion

        #region 导入导出

        /// <summary>
        /// Import is allowed only on a new bill.
        /// </summary>
        public bool CanImport
        {
            get
            {
                return this.DetailViewModelMode == DetailViewModelMode.New;
            }
        }

        /// <summary>
        /// Only a file name, whereas ExportExcelTemplatePath prefixes ExcelHelper.TemplatePath.
        /// </summary>
        public override string ImportExcelTemplatePath
        {
            get
            {
                return "请购单导入模板.xls";
            }
        }
        /// <summary>
        /// Reads the second sheet. Every checked cell is validated first, and each failing row
        /// index is collected once. Nothing is written to the bill unless all rows pass. Any
        /// exception, such as a missing row or a wrong cell type, shows the same rule warning.
        /// </summary>
        public override void ImportFromExcel(IWorkbook template)
        {
            try
            {
                // Index 1 is the second sheet; a workbook with a single sheet throws here and ends
                // in the catch warning.
                var sheet = template.GetSheetAt(1);

                //判断是否符合字段规则
                var list = new List<int>();
                //1.第一个表格
                int firstBillNoRowIndex = 1, firstBillNoCellIndex = 4;
                // A number cell is read through its numeric value and turned to text, so length
                // limits apply to both kinds of cell.
                var billNoStringValue = sheet.GetRow(firstBillNoRowIndex).Cells[firstBillNoCellIndex].CellType ==
                                CellType.Numeric
                                    ? sheet.GetRow(firstBillNoRowIndex).Cells[firstBillNoCellIndex].NumericCellValue.
                                          ToString()
                                    : sheet.GetRow(firstBillNoRowIndex).Cells[firstBillNoCellIndex].StringCellValue;
                // Cells is the row's list of stored cells, not a GetCell lookup, so index 4 is
                // column 4 only when the row stores every cell before it. Unlike the later checks
                // this cell is not tested for Blank first; a blank cell reads as empty text and
                // passes.
                if (billNoStringValue.Length > 10)
                {
                    list.Add(firstBillNoRowIndex);
                }

                // The contact-name cell at row 23, column 2 gets the same 10-character limit, with
                // numbers measured as their text.
                int firstContacterRowIndex = 23, firstContacterCellIndex = 2;
                var contacterStringValue = sheet.GetRow(firstContacterRowIndex).Cells[firstContacterCellIndex].CellType ==
                                CellType.Numeric
                                    ? sheet.GetRow(firstContacterRowIndex).Cells[firstContacterCellIndex].
                                          NumericCellValue.
                                          ToString()
                                    : sheet.GetRow(firstContacterRowIndex).Cells[firstContacterCellIndex].
                                          StringCellValue;
                if (contacterStringValue.Length > 10)
                {
                    list.Add(firstContacterRowIndex);
                }

                
                // The remark cell at row 21, column 1 is checked only when it is not blank,
                // against a 2000-character limit.
                int firstRemarkRowIndex = 21, firstRemarkCellIndex = 1;
                if (!(sheet.GetRow(firstRemarkRowIndex).Cells[firstRemarkCellIndex].CellType ==
                                CellType.Blank))
                {
                    var firstRemarkStringValue = sheet.GetRow(firstRemarkRowIndex).Cells[firstRemarkCellIndex].
                                      CellType ==
                                  CellType.Numeric
                                      ? sheet.GetRow(firstRemarkRowIndex).Cells[firstRemarkCellIndex].NumericCellValue.
                                            ToString()
                                      : sheet.GetRow(firstRemarkRowIndex).Cells[firstRemarkCellIndex].StringCellValue;
                    if (firstRemarkStringValue.Length > 2000)
                    {
                        list.Add(firstRemarkRowIndex);
                    }    
                }

                //第二个表格
                for (int firstIndex = 0; firstIndex < 15; firstIndex++)
                {
                    // Sheet rows 4 to 18 hold the 15 item lines; when a row's name cell is blank
                    // every item check is skipped, so other filled cells in that row are not
                    // validated.
                    if (!(sheet.GetRow(firstIndex + 4).Cells[2].CellType ==
                                CellType.Blank))
                    {
                        var secondProdNameStringValue = sheet.GetRow(firstIndex + 4).Cells[2].CellType == CellType.Numeric
                            ? sheet.GetRow(firstIndex + 4).Cells[2].NumericCellValue.ToString()
                            : sheet.GetRow(firstIndex + 4).Cells[2].StringCellValue;
                        // Product names are limited to 30 characters; the Contains test keeps a
                        // row from being listed twice when several of its cells fail.
                        if (secondProdNameStringValue.Length > 30 && !list.Contains(firstIndex + 4))
                        {
                            list.Add(firstIndex + 4);
                        }

                        if (!(sheet.GetRow(firstIndex + 4).Cells[5].CellType ==
                                    CellType.Blank))
                        {
                            // The description in column 5 is checked only when not blank, against
                            // a 2000-character limit.
                            var secondDescItemStringValue = sheet.GetRow(firstIndex + 4).Cells[5].CellType == CellType.Numeric
                                ? sheet.GetRow(firstIndex + 4).Cells[5].NumericCellValue.ToString()
                                : sheet.GetRow(firstIndex + 4).Cells[5].StringCellValue;
                            if (secondDescItemStringValue.Length > 2000 && !list.Contains(firstIndex + 4))
                            {
                                list.Add(firstIndex + 4);
                            }
                        }

                        // Quantity must be a positive number with at most 10 integer digits and 3
                        // decimals. For example, 12.5 passes, while 0 and 1.2345 fail.
                        if (sheet.GetRow(firstIndex + 4).Cells[6].CellType != CellType.Numeric ||
                            sheet.GetRow(firstIndex + 4).Cells[6].NumericCellValue <= 0 || !Regex.IsMatch(sheet.GetRow(firstIndex + 4).Cells[6].NumericCellValue.ToString(), @"^(\d{1,10})(?:\.\d{1,3})?$"))
                        {
                            if (!list.Contains(firstIndex + 4))
                            {
                                list.Add(firstIndex + 4);
                            }
                        }
                        // The unit must be a text cell of at most 10 characters, so a numeric or
                        // blank unit cell marks the row as failing.
                        if (sheet.GetRow(firstIndex + 4).Cells[7].CellType != CellType.String ||
                            sheet.GetRow(firstIndex + 4).Cells[7].StringCellValue.Length > 10)
                        {
                            if (!list.Contains(firstIndex + 4))
                            {
                                list.Add(firstIndex + 4);
                            }
                        }

                        // The item remark in column 11 follows the same rule as the description:
                        // only checked when not blank, up to 2000 characters.
                        if (!(sheet.GetRow(firstIndex + 4).Cells[11].CellType ==
                                    CellType.Blank))
                        {
                            var secondRemarkStringValue = sheet.GetRow(firstIndex + 4).Cells[11].CellType == CellType.Numeric
                                ? sheet.GetRow(firstIndex + 4).Cells[11].NumericCellValue.ToString()
                                : sheet.GetRow(firstIndex + 4).Cells[11].StringCellValue;
                            if (secondRemarkStringValue.Length > 2000 && !list.Contains(firstIndex + 4))
                            {
                                list.Add(firstIndex + 4);
                            }
                        }
                    }
                }
                // Rows are reported 1-based. For example, rows 4 and 6 are reported as "例如5行，7行".
                if (list.Count > 0)
                {
                    // Rows appear in the order the checks found them, header cells first; a
                    // failing contact cell plus a failing item at index 5 gives "例如24行，6行".
                    string msg = "对不起，您的Excel中某些单元格不符合字段规则，请修改后再重新导入！";
                    foreach (var val in list)
                    {
                        // IndexOf finds the first occurrence; the entries are unique, so only the
                        // first entry gets the "例如" prefix.
                        msg += list.IndexOf(val) == 0 ? string.Format("例如{0}行", val + 1) : string.Format("，{0}行", val + 1);
                    }
                    MessageDialogView.ShowWarning(this.SelfView, msg);
                    return;
                }

                // The checked bill-number cell at row 1, column 4 is imported as the department
                // name.
                CurrentInfo.OurName = sheet.GetRow(1).Cells[4].StringCellValue;
                // The deadline is read as a date only when its cell is not blank; otherwise the
                // bill keeps its current deadline.
                if (!(sheet.GetRow(1).Cells[11].CellType == CellType.Blank))
                {
                    CurrentInfo.DeliveryDeadlineDate = sheet.GetRow(1).Cells[11].DateCellValue;
                }

                CurrentInfo.Remarks = sheet.GetRow(21).Cells[1].StringCellValue;
                // Column 3 is read here, while validation checked column 2 of the same row.
                CurrentInfo.OurContacterName = sheet.GetRow(23).Cells[3].StringCellValue;
                // The requisition date at row 24, column 3 follows the same blank rule as the
                // deadline.
                if (!(sheet.GetRow(24).Cells[3].CellType == CellType.Blank))
                {
                    CurrentInfo.PurchaseRequisitionDate = sheet.GetRow(24).Cells[3].DateCellValue;
                }
                // Existing rows are dropped before import. An import with no filled rows leaves
                // the grid empty.
                _currentInfo.UIProdInfos.Clear();
                for (int index = 0; index < 15; index++)
                {
                    // A line is imported when its name cell is numeric or holds non-empty text;
                    // empty lines are skipped, so the grid keeps only filled lines in sheet order.
                    if (sheet.GetRow(index + 4).Cells[2].CellType == CellType.Numeric || !string.IsNullOrEmpty(sheet.GetRow(index + 4).Cells[2].StringCellValue))
                    {
                        // Each filled line takes its row object from NewProdInfo. Columns 2 and 5
                        // to 11 map to name, description, quantity, unit, unit price, amount,
                        // purpose and remarks.
                        var curInfo =NewProdInfo as ProdInfoOfPurchaseRequisition;
                        curInfo.ProdName = sheet.GetRow(index + 4).Cells[2].CellType == CellType.Numeric
                           ? sheet.GetRow(index + 4).Cells[2].NumericCellValue.ToString()
                           : sheet.GetRow(index + 4).Cells[2].StringCellValue;
                        curInfo.DescItem = sheet.GetRow(index + 4).Cells[5].CellType == CellType.Numeric
                        ? sheet.GetRow(index + 4).Cells[5].NumericCellValue.ToString()
                        : sheet.GetRow(index + 4).Cells[5].StringCellValue;
                        // Price and amount are read as numbers without a type check. A text cell
                        // throws, and that lands in the catch.
                        curInfo.Quantity = (decimal) sheet.GetRow(index + 4).Cells[6].NumericCellValue;
                        curInfo.Unit = sheet.GetRow(index + 4).Cells[7].CellType == CellType.Numeric
                            ? sheet.GetRow(index + 4).Cells[7].NumericCellValue.ToString()
                            : sheet.GetRow(index + 4).Cells[7].StringCellValue;
                        curInfo.UnitPrice = (decimal)sheet.GetRow(index + 4).Cells[8].NumericCellValue;
                        curInfo.Amount = (decimal)sheet.GetRow(index + 4).Cells[9].NumericCellValue;
                        curInfo.Purpose = sheet.GetRow(index + 4).Cells[10].CellType == CellType.Numeric
                        ? sheet.GetRow(index + 4).Cells[10].NumericCellValue.ToString()
                        : sheet.GetRow(index + 4).Cells[10].StringCellValue;
                        curInfo.Remarks = sheet.GetRow(index + 4).Cells[11].CellType == CellType.Numeric
                        ? sheet.GetRow(index + 4).Cells[11].NumericCellValue.ToString()
                        : sheet.GetRow(index + 4).Cells[11].StringCellValue;
                        _currentInfo.UIProdInfos.Add(curInfo);
                        // Recomputes the row's totals after it is added.
                        SumAmount(curInfo, true);
                    }
                }
                // Success is reported only after all 15 lines have been processed without an
                // exception.
                MessagePopUpPanel.Show("已成功导入。");
            }
            catch
            {
                // Exceptions from both the checks and the copying end here with the same warning,
                // and the exception itself is discarded.
                MessageDialogView.ShowWarning(this.SelfView, "对不起，您的Excel中某些单元格不符合字段规则，请修改后再重新导入！");
            }
        }

        /// <summary>
        /// The template path is built from ExcelHelper.TemplatePath with a backslash separator.
        /// </summary>
        public override string ExportExcelTemplatePath
        {
            get
            {
                return string.Format("{0}\\请购单导出模板.xls", ExcelHelper.TemplatePath);
            }
        }
        public override string ExportExcelDefaultName
        {
            get
            {
                // The bill number plus today's date in yyyyMMdd form.
                return string.Format("请购单-{0}-{1}", CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd"));
            }
        }
        /// <summary>
        /// Writes the bill to the first sheet, which is renamed to the bill number. The header
        /// fields go into fixed template cells.
        /// </summary>
        public override void ExportToExcel(IWorkbook template)
        {
            //1.表1
            template.SetSheetName(0, _currentInfo.BillNo);
            // Cells are addressed by column letter through ExcelHelper.GetColIndexByLetter and
            // must already exist in the template, since GetCell returns null for a missing cell
            // and the SetCellValue call would then throw.
            var sheet = template.GetSheetAt(0);
            //第一行
            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AF")).SetCellValue(_currentInfo.BillNo);
            //第二行
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AF")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.PurchaseRequisitionDate));
            //第四行
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.OurName);
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AA")).SetCellValue(_currentInfo.OurContacterName);
            //第五行
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.OurTelNo, string.Empty, _currentInfo.OurTelCountryNo));
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("AA")).SetCellValue(_currentInfo.OurMobie);
            //第六行
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.ExtNumber);
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("AA")).SetCellValue(_currentInfo.OurEmail);
            //序号
            int rowIndex = 8;
            // Items start at row 8, so item i goes to row 8 + i with serial number i + 1.
            for (int index = 0; index < _currentInfo.UIProdInfos.Count; index++)
            {
                // From the eleventh item on, template row 9 is copied below the prefilled rows to
                // make room. For example, 12 items use rows 8 to 19.
                if (index > 9)
                {
                    sheet.GetRow(9).CopyRowTo(index + rowIndex);
                    sheet.GetRow(rowIndex + index).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(index + 1);
                    sheet.GetRow(rowIndex + index).Height = 400;
                }
                sheet.GetRow(index + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(index + 1);
                sheet.GetRow(index + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(_currentInfo.UIProdInfos[index].ProdCustomNo);
                sheet.GetRow(index + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.UIProdInfos[index].ProdName);
                sheet.GetRow(index + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("N")).SetCellValue(_currentInfo.UIProdInfos[index].DescItem);
                sheet.GetRow(index + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("T")).SetCellValue(_currentInfo.UIProdInfos[index].Unit);
                // A missing quantity or unit price is written as 0.
                sheet.GetRow(index + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("V")).SetCellValue((double?)_currentInfo.UIProdInfos[index].Quantity ?? 0);
                sheet.GetRow(index + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("Y")).SetCellValue((double)(_currentInfo.UIProdInfos[index].UnitPrice ?? 0));
                sheet.GetRow(index + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AC")).SetCellValue((double)_currentInfo.UIProdInfos[index].Amount);
                sheet.GetRow(index + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue(_currentInfo.UIProdInfos[index].Purpose);
                sheet.GetRow(index + rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AJ")).SetCellValue(_currentInfo.UIProdInfos[index].Remarks);           
            }
            //其他信息
            var moveRows = _currentInfo.UIProdInfos.Count > 10 ? _currentInfo.UIProdInfos.Count : 10;
            // The footer starts right after the item block, which is never shorter than ten rows;
            // e.g. 3 items put the total at row 18 and 12 items at row 20.
            rowIndex = rowIndex + moveRows;
            // The total is written twice: as text from ExcelHelper.CurrencyToChineseUpper in
            // column B and as a number in column AG.
            sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Format("预计总金额：{0}", ExcelHelper.CurrencyToChineseUpper(_currentInfo.AggregateAmount)));
            sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("AG")).SetCellValue((double)_currentInfo.AggregateAmount);
            // Row height is in twentieths of a point, so 400 is 20 points.
            sheet.GetRow(rowIndex).Height = 400;
           
            // The rows after the total sit at fixed offsets: +1 only gets a height, +2 takes the
            // delivery deadline and +3 the remarks, each with its own height.
            sheet.GetRow(rowIndex + 1).Height = 100;
            sheet.GetRow(rowIndex + 2).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.DeliveryDeadlineDate));
            sheet.GetRow(rowIndex + 2).Height = 600;
            sheet.GetRow(rowIndex + 3).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.Remarks);
            sheet.GetRow(rowIndex + 3).Height = 1800;
        }
        #endregion
    }
}
