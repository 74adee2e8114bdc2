/*
 * Supports product import from an Excel sheet and a per-product stock history view. Rows read
 * through NPOI are checked column by column for the three stock quantities, marking bad cells red
 * and collecting messages. They are then turned into new product objects whose category names are
 * queued for later lookup or creation. Products flagged for saving get a stock record built or
 * adjusted and collected in a list passed by reference. Separately, a raw SQL query gathers
 * inbound and outbound bill lines for one product, fills the shared WareHouseHises list and
 * records the current stock figure exposed by a read-only property.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Quabevo.Core.ViewModelComponent.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.NH.NQuery;
using Quabevo.Core.ViewModelComponent.EventAggregation;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.BillTypes;
using Quabevo.Domain.Modules.Customers;
using Quabevo.Domain.Modules.Inquires;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Domain.Modules.Users;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Repository.Interface;
using Quabevo.Core.ViewModelComponent.Filters;
using Quabevo.Core.Infrastructure.Extensions;
using System.ComponentModel;
using Quabevo.Core.WPF.Infrastructure.ViewModels;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System.Text;

namespace Quabevo.Module.Product.ViewModels
{
    // ReSharper disable once InconsistentNaming
    internal partial class NormalProductListManagerViewModel : NormalStatusListManagerViewModel<ProdInfo>, INormalProductListManagerViewModel
    {
        /// <summary>
        /// 检查仓库设定
        /// </summary>
        /// <param name="currentRow"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool CheckWarehouseInfo(IRow currentRow, ref StringBuilder errorMsg)
        {
            // Snapshot of the messages so far; the result compares against it, so the method
            // returns true only when this row appended nothing, whatever errors earlier rows
            // already left in the builder.
            var orgiMsg = errorMsg.ToString();
            string cellvalue;
            //期初库存
            if (currentRow.GetCell(colIndexs["OriginalQuantity"]) != null)
            {
                cellvalue = GetCellvalue(currentRow.GetCell(colIndexs["OriginalQuantity"]));
                if (cellvalue.IsNotNullOrEmpty())
                {
                    double numTemp;
                    // Both failure branches append the same message, so non-numeric text and an
                    // out-of-range number are reported alike. Example: "-3" parses but fails the
                    // sign test; a 15-character value fails the length test even when it is
                    // numeric.
                    if (!double.TryParse(cellvalue, out numTemp))
                    {
                        SetCellFore(currentRow.GetCell(colIndexs["OriginalQuantity"]), NPOI.HSSF.Util.HSSFColor.Red.Index);
                        errorMsg.Append("“期初库存”只能是非负数且最多14字符；");
                    }
                    else if (cellvalue.Length > 14 || numTemp < 0)
                    {
                        SetCellFore(currentRow.GetCell(colIndexs["OriginalQuantity"]), NPOI.HSSF.Util.HSSFColor.Red.Index);
                        errorMsg.Append("“期初库存”只能是非负数且最多14字符；");
                    }
                }
            }

            //库存上限
            cellvalue = string.Empty;
            // -1 marks a limit as not given; the ordering check further down runs only when both
            // limits hold parsed values.
            double uppernum = -1, lowerNum = -1;
            if (currentRow.GetCell(colIndexs["UpperQuantity"]) != null)
            {
                cellvalue = GetCellvalue(currentRow.GetCell(colIndexs["UpperQuantity"]));
                if (cellvalue.IsNotNullOrEmpty())
                {
                    if (!double.TryParse(cellvalue, out uppernum))
                    {
                        SetCellFore(currentRow.GetCell(colIndexs["UpperQuantity"]), NPOI.HSSF.Util.HSSFColor.Red.Index);
                        errorMsg.Append("“库存上限”只能是正数且最多14字符；");
                    }
                    else
                    {
                        if (cellvalue.Length > 14 || uppernum < 0)
                        {
                            SetCellFore(currentRow.GetCell(colIndexs["UpperQuantity"]), NPOI.HSSF.Util.HSSFColor.Red.Index);
                            errorMsg.Append("“库存上限”只能是正数且最多14字符；");
                        }
                        // Zero passes the sign test above, so it gets its own message: a limit of
                        // 0 is rejected, while an opening stock of 0 is accepted.
                        if (uppernum == 0)
                        {
                            SetCellFore(currentRow.GetCell(colIndexs["UpperQuantity"]), NPOI.HSSF.Util.HSSFColor.Red.Index);
                            errorMsg.Append("“库存上限”不能为0；");
                        }
                    }
                }
            }

            cellvalue = string.Empty;
            if (currentRow.GetCell(colIndexs["LowerQuantity"]) != null)
            {
                cellvalue = GetCellvalue(currentRow.GetCell(colIndexs["LowerQuantity"]));
                if (cellvalue.IsNotNullOrEmpty())
                {
                    if (!double.TryParse(cellvalue, out lowerNum))
                    {
                        SetCellFore(currentRow.GetCell(colIndexs["LowerQuantity"]), NPOI.HSSF.Util.HSSFColor.Red.Index);
                        errorMsg.Append("“库存下限”只能是正数且最多14字符；");
                    }
                    else
                    {
                        if (cellvalue.Length > 14 || lowerNum < 0)
                        {
                            SetCellFore(currentRow.GetCell(colIndexs["LowerQuantity"]), NPOI.HSSF.Util.HSSFColor.Red.Index);
                            errorMsg.Append("“库存下限”只能是正数且最多14字符；");
                        }
                        if (lowerNum == 0)
                        {
                            SetCellFore(currentRow.GetCell(colIndexs["LowerQuantity"]), NPOI.HSSF.Util.HSSFColor.Red.Index);
                            errorMsg.Append("“库存下限”不能为0；");
                        }
                    }
                }
                // This check sits inside the lower-limit cell test, so a row with no lower-limit
                // cell is never compared. Example: upper 50 and lower 80 marks both cells red and
                // adds the ordering message.
                if (uppernum != -1 && lowerNum != -1)
                {
                    if (uppernum < lowerNum)
                    {
                        SetCellFore(currentRow.GetCell(colIndexs["LowerQuantity"]), NPOI.HSSF.Util.HSSFColor.Red.Index);
                        SetCellFore(currentRow.GetCell(colIndexs["UpperQuantity"]), NPOI.HSSF.Util.HSSFColor.Red.Index);
                        errorMsg.Append("“库存下限”不能高于“库存上限”；");
                    }
                }
            }
            return orgiMsg == errorMsg.ToString();
        }

        /// <summary>
        /// Builds or updates the stock record for one imported product and appends it to
        /// notifyWarehouseInfos, creating that list on first use; nothing is saved here. Products
        /// not flagged NeedSave are skipped.
        /// </summary>
        private void SaveWarehouse(ProdInfo prodInfo, IList<WarehouseInfo> warehouseInfos, ref IList<WarehouseInfo> notifyWarehouseInfos)
        {
            if (prodInfo == null || !prodInfo.NeedSave)
            {
                return;
            }

            WarehouseInfo warehouseInfo = null;
            // No existing record for this product number, so a new one starts with current stock
            // equal to the opening stock, or 0 when none was given.
            if (warehouseInfos == null || warehouseInfos.Count(info => info.ProdNo == prodInfo.ProdNo) <= 0)
            {
                warehouseInfo = WarehouseInfo.New();
                warehouseInfo.IsDemo = prodInfo.IsDemo;
                warehouseInfo.ProdNo = prodInfo.ProdNo;
                warehouseInfo.NowQuantity = prodInfo.OriginalQuantity ?? 0;
            }
            else
            {
                var hisWarehouseInfo = warehouseInfos.FirstOrDefault(info => info.ProdNo == prodInfo.ProdNo);

                if (hisWarehouseInfo != null)
                {
                    warehouseInfo = hisWarehouseInfo;
                    // Swaps the old opening stock inside the current stock for the new one,
                    // keeping every movement since. Example: current 30, old opening 10, new
                    // opening 25 gives 30 - 10 + 25 = 45.
                    warehouseInfo.NowQuantity = (hisWarehouseInfo.NowQuantity ?? 0) - (hisWarehouseInfo.OriginalQuantity ?? 0) + (prodInfo.OriginalQuantity ?? 0);
                }
                else
                {
                    return;
                }
            }

            // Opening stock and both limits are copied even when null, so a blank sheet cell
            // clears a stored limit.
            warehouseInfo.OriginalQuantity = prodInfo.OriginalQuantity;
            warehouseInfo.UpperQuantity = prodInfo.UpperQuantity;
            warehouseInfo.LowerQuantity = prodInfo.LowerQuantity;

            if (notifyWarehouseInfos == null)
            {
                notifyWarehouseInfos = new List<WarehouseInfo>();
            }
            notifyWarehouseInfos.Add(warehouseInfo);
        }

        /// <summary>
        /// Treats two products as the same when custom number, name, spec and unit all match. The
        /// fields are joined into one comma-separated string, so a null field and an empty one
        /// compare equal. Returns false when either side is null.
        /// </summary>
        private bool CompareProd(ProdInfo prod, ProdInfo toProd)
        {
            if (prod == null || toProd == null)
            {
                return false;
            }
            var orgi = string.Format("{0},{1},{2},{3}", prod.ProdCustomNo, prod.ProdName, prod.DescItem, prod.Unit);
            var dest = string.Format("{0},{1},{2},{3}", toProd.ProdCustomNo, toProd.ProdName, toProd.DescItem, toProd.Unit);
            return orgi == dest;
        }

        /// <summary>
        /// Resolves a category by name. An empty name maps to the category whose code is MenuOther.
        /// An unknown name creates a level-1 product category with the code from GetLowestCode and
        /// saves it, flushing when isNeddFlush is true. SingleOrDefault throws if more than one
        /// category matches.
        /// </summary>
        private ProdCategoryInfo GetCategory(string categoryName, bool isNeddFlush = true)
        {
            ProdCategoryInfo category;
            if (string.IsNullOrEmpty(categoryName))
            {
                category = this._repository.Query<ProdCategoryInfo>(p => p.CatCode == MenuOther).SingleOrDefault();
            }
            else
            {
                category = this._repository.Query<ProdCategoryInfo>(p => p.CategoryName == categoryName).SingleOrDefault();
                if (category == null)
                {
                    category = ProdCategoryInfo.New();
                    category.Level = 1;
                    category.CatCode = this._repository.SaftyGetProperty<string, IProductRepository>(r => r.GetLowestCode(MenuProdType.Product, category.Level));
                    category.CategoryName = categoryName;

                    this._repository.Save(category, isNeddFlush);
                }
                else
                {
                    category = this._repository.Query<ProdCategoryInfo>(p => p.CategoryName == categoryName).SingleOrDefault();
                }
            }
            return category;
        }

        // 将excle表行转换为prod对象
        private ProdInfo ConvertExeclRowToProd(IRow currentRow)
        {
            // Reads one sheet row into a new product, finding each column's position in colIndexs
            // by field key. The category is not resolved here but queued in _prodCategoryNames
            // against the product.
            var currentInfo = ProdInfo.New(true);

            var categoryName = GetCellvalue(currentRow.GetCell(colIndexs["CategoryName"]));
            currentInfo.ProdCustomNo = GetCellvalue(currentRow.GetCell(colIndexs["ProdCustomNo"]));
            currentInfo.ProdName = GetCellvalue(currentRow.GetCell(colIndexs["ProdName"]));
            currentInfo.Unit = GetCellvalue(currentRow.GetCell(colIndexs["Unit"]));
            //规格
            var specialtext = GetCellvalue(currentRow.GetCell(colIndexs[FilterDescItem]));
            // The spec is set only when the cell has text; otherwise the value from New stays.
            if (specialtext.IsNotNullOrEmpty())
            {
                currentInfo.DescItem = specialtext;
            }
            //放入类别队列
            _prodCategoryNames.Add(currentInfo, categoryName);

            if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(colIndexs["ReferencePrice"]))))
            {
                Decimal decTemp;
                // A price that fails to parse becomes 0, because TryParse sets the out value to
                // zero on failure; only a blank cell leaves ReferencePrice as New set it.
                Decimal.TryParse(GetCellvalue(currentRow.GetCell(colIndexs["ReferencePrice"])), out decTemp);
                currentInfo.ReferencePrice = decTemp;
            }
            currentInfo.Remarks = currentRow.GetCell(colIndexs["Remarks"]) == null
                ? null
                : GetCellvalue(currentRow.GetCell(colIndexs["Remarks"]));

            currentInfo.SaftyInvoke(entity => entity.ResetObservableCollection());

            // Quantities start as null so blank cells stay null rather than keeping any value New
            // put there. Unparsable text becomes 0, as with the price; CheckWarehouseInfo reports
            // such text for the same columns.
            currentInfo.OriginalQuantity = null;
            currentInfo.UpperQuantity = null;
            currentInfo.LowerQuantity = null;
            //期初库存
            if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(colIndexs["OriginalQuantity"]))))
            {
                decimal decTemp;
                decimal.TryParse(GetCellvalue(currentRow.GetCell(colIndexs["OriginalQuantity"])), out decTemp);
                currentInfo.OriginalQuantity = decTemp;
            }
            if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(colIndexs["UpperQuantity"]))))
            {
                decimal decTemp;
                decimal.TryParse(GetCellvalue(currentRow.GetCell(colIndexs["UpperQuantity"])), out decTemp);
                currentInfo.UpperQuantity = decTemp;
            }
            if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(colIndexs["LowerQuantity"]))))
            {
                decimal decTemp;
                decimal.TryParse(GetCellvalue(currentRow.GetCell(colIndexs["LowerQuantity"])), out decTemp);
                currentInfo.LowerQuantity = decTemp;
            }
            // Decides whether the product needs a stock record. An opening stock sets NeedSave.
            // Limits without an opening stock also set it and force the opening stock to 0. A row
            // with none of the three leaves NeedSave as New set it.
            if (!currentInfo.OriginalQuantity.HasValue)
            {
                if (currentInfo.UpperQuantity.HasValue || currentInfo.LowerQuantity.HasValue)
                {
                    currentInfo.OriginalQuantity = 0;
                    currentInfo.NeedSave = true;
                }
            }
            else
            {
                currentInfo.NeedSave = true;
            }

            return currentInfo;
        }

        /// <summary>
        /// WareHouse History
        /// </summary>
        public List<WareHouseHis> WareHouseHises { get; set; } // 仓库history

        /// <summary>
        /// Warehouse history
        /// </summary>
        public ICollectionView WareHouseHisesCollectionView { get; set; }

        /// <summary>
        /// Current stock of the product last loaded by GetWareHouseHisData; null when that query
        /// returned no rows.
        /// </summary>
        public decimal? NowWareHouseInWareHouseHis
        {
            get
            {
                return _nowWareHouseInWareHouseHis;
            }
        }

        public string ProdUnit
        {
            get
            {
                return _prodUnit;
            }
        }

        IDictionary<string, IList<WareHouseHis>> WareHouseHisesDic
        {
            get;
            set;
        }
        /// <summary>
        /// Gets warehouse history
        /// </summary>
        /// <param name="currentInfo"></param>
        /// <returns></returns>
        private List<WareHouseHis> GetWareHouseHisData(ProdInfo currentInfo)
        {
            var list = new List<WareHouseHis>();
            // Formatting turns a null product number into an empty string, and doubling single
            // quotes keeps the value inside the quoted SQL literals below.
            var prodNo = string.Format("{0}", currentInfo.ProdNo).Replace("'", "''");
            var query = new StringBuilder();
            // Inbound lines ('入库', with supplier and entry date) and outbound lines ('出库', empty
            // supplier, out date) come from bill product rows joined to their bill headers,
            // skipping deleted bills. The inner join to the stock table adds the current quantity
            // to every row, so a product with no stock record yields no rows at all.
            query.AppendLine("select a.Billtype,a.SupplierName,a.BillNo,a.Billdate,a.UnitPrice,a.Quantity,");
            query.AppendLine("a.DeductAmount,a.Amount,a.IsDemo,a.Remarks,ifnull(b.NowQuantity,0) NowQuantity");
            query.AppendLine("from ");
            query.AppendLine("(");
            query.AppendLine("	select distinct '入库' Billtype,b.SupplierName,b.BillNo,b.EnterDate Billdate,");
            query.AppendLine("	a.UnitPrice,a.Quantity,a.DeductAmount,a.Amount,a.Remarks,b.IsDemo from BILL_PROD_INFO a");
            query.AppendLine("	inner join  BILL_ENTERWAREHOUSE b on b.BillNo=a.FK_BILL_NO and b.IsDeleted=0 ");
            query.AppendLine(string.Format("	where a.ProdNo='{0}'", prodNo));
            query.AppendLine("	union ALL");
            query.AppendLine("	select distinct '出库' Billtype,'' SupplierName,b.BillNo,b.OutDate Billdate,");
            query.AppendLine("	a.UnitPrice,a.Quantity,a.DeductAmount,a.Amount,a.Remarks,b.IsDemo from BILL_PROD_INFO a");
            query.AppendLine("	inner join  BILL_OUTWAREHOUSE b on b.BillNo=a.FK_BILL_NO and b.IsDeleted=0 ");
            query.AppendLine(string.Format("	where a.ProdNo='{0}'", prodNo));
            query.AppendLine(") a");
            query.AppendLine(string.Format("inner join BILL_WAREHOUSE_INFO b on b.ProdNo='{0}'", prodNo));

            var data = base.GetData(query.ToString());
            // Cleared first so that a product with no history does not show the previous product's
            // stock.
            _nowWareHouseInWareHouseHis = null;
            if (data != null)
            {
                foreach (DataRow datarow in data.Rows)
                {
                    // Every row carries the same current stock, so overwriting the field on each
                    // pass just keeps that one value. With no rows, the value stays cleared.
                    _nowWareHouseInWareHouseHis = ConvertToNullable<decimal?>(datarow["NowQuantity"]);
                    var wareHouseHis = new WareHouseHis();
                    wareHouseHis.BillDate = ConvertToNullable<DateTime?>(datarow["BillDate"]);
                    wareHouseHis.Billtype = datarow["Billtype"].ToString();
                    wareHouseHis.BillNo = datarow["BillNo"].ToString();
                    // IsDemo is true only when the column reads as the integer 1.
                    wareHouseHis.IsDemo = datarow["IsDemo"].ToString().SafelyConvertTo<int>() == 1;
                    wareHouseHis.UnitPrice = ConvertToNullable<decimal?>(datarow["UnitPrice"]);
                    wareHouseHis.Quantity = ConvertToNullable<double?>(datarow["Quantity"]);
                    wareHouseHis.DeductAmount = ConvertToNullable<decimal?>(datarow["DeductAmount"]);
                    wareHouseHis.Amount = ConvertToNullable<decimal?>(datarow["Amount"]);
                    wareHouseHis.Remarks = datarow["Remarks"].ToString();
                    // The supplier is matched by name in SupplierInfos. Outbound rows carry an
                    // empty name, and SingleOrDefault throws if two suppliers share the matched
                    // name.
                    wareHouseHis.SupplierInfo = SupplierInfos.SingleOrDefault(supp => supp.SupplierName == datarow["SupplierName"].ToString());
                    list.Add(wareHouseHis);
                }
            }

            // The bound list is refilled in place rather than replaced, so anything holding this
            // list instance sees the new rows; the same rows are also returned.
            WareHouseHises.Clear();
            WareHouseHises.AddRange(list);
            return list;
        }
    }
}
