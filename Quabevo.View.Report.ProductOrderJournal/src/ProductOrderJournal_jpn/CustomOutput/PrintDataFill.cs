/*
 * Builds the two-table DataSet that a product order journal report prints from. The constructor
 * keeps the passed object as a tuple: its Second item holds the detail records, and its First,
 * Third and Fourth items form the summary. GetData first creates a detail table whose columns are
 * named by the table metadata for the current module type. It fills one row per record, in the
 * column order that module type expects. It then builds a one-row summary table the same way from
 * the title metadata.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;

namespace Quabevo.View.Report.ProductOrderJournal_jpn.CustomOutput
{
    public class PrintDataFill : Quabevo.View.Report.CustomOutput.PrintDataFillBase
    {
        /// <summary>
        /// Set from the constructor argument by a type-checked cast, so it is null when that
        /// argument is of any other type. GetData reads it without a null check, so callers must
        /// pass this tuple.
        /// </summary>
        public CommonTuple<string, IList<ProductOrderJournalAccountDetailInfo>, double, Decimal> _currentInfo;
        public PrintDataFill(ModuleType moduleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(moduleType, currentInfo, _messagePopUpPanel)
        {
            this._currentInfo = currentInfo as CommonTuple<string, IList<ProductOrderJournalAccountDetailInfo>, double, Decimal>;
        }

        /// <summary>
        /// Returns a DataSet holding the detail table followed by the summary table. Each table's
        /// columns come from metadata for base.ModuleType, so the positional values added below
        /// must match that column order exactly.
        /// </summary>
        public override DataSet GetData()
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            dt.TableName = "详细信息";
            //項目ごとにデータソーステーブルを作成

            List<string> fieldList = Quabevo.Data.Service.Base.TableMataData.LoadTableMataDataFields(base.ModuleType); 
            foreach (var item in fieldList)
            {
                switch (item)
                {
                    // The quantity, unit price and amount fields get double columns so they hold
                    // numbers. Any other name falls to the default branch, where the DataColumn is
                    // string-typed.
                    case "数量":
                    case "单价":
                    case "金额":
                        dt.Columns.Add(item, typeof(double));
                        break;
                    default:
                        dt.Columns.Add(item);
                        break;
                }
            }

            int index = 1;
           
            // Adds one detail row per record in Second. The four journal layouts carry the same
            // values but lead with a different grouping field, such as the product, the supplier
            // name or the project name.
            foreach (var info in  this._currentInfo.Second)
            {
                Decimal? amount = info.Amount;
                switch (base.ModuleType)
                {
                    case ModuleType.Report_ProductOrderJournalOfDefault:
                        {
                            dt.Rows.Add(
                                info.BillDate,
                                info.BillCustomNo, info.SupplierName,
                                info.ProdCustomNo, info.ProdName, info.DescItem,info.Unit,
                                info.ProdPropValue1, info.ProdPropValue2, info.ProdPropValue3, info.ProdPropValue4, info.ProdPropValue5,
                                info.Quantity, info.UnitPrice, amount,
                                info.ProdRemarks, info.ProjectName, info.PurchasePropValue1, info.PurchasePropValue2, info.PurchasePropValue3, info.Remarks);
                        }
                        break;
                    case ModuleType.Report_ProductOrderJournalOfProd:
                        {
                            dt.Rows.Add(
                              info.ProdCustomNo, info.ProdName, info.DescItem, info.Unit,
                              info.ProdPropValue1, info.ProdPropValue2, info.ProdPropValue3, info.ProdPropValue4, info.ProdPropValue5,
                              info.BillDate, info.BillCustomNo, info.SupplierName,
                              info.Quantity, info.UnitPrice, amount,
                              info.ProdRemarks,   info.ProjectName, info.PurchasePropValue1, info.PurchasePropValue2,
                              info.PurchasePropValue3, info.Remarks);
                        }
                        break;
                    case ModuleType.Report_ProductOrderJournalOfSupplier:
                        {
                            // In this layout and the project layout, a null or zero quantity
                            // becomes null, so the cell is left empty. For example, Quantity 0
                            // prints blank here but prints 0 under the default layout.
                            dt.Rows.Add(
                                info.SupplierName,info.BillDate,
                                info.BillCustomNo,

                                info.ProdCustomNo, info.ProdName, info.DescItem, info.Unit,
                                info.ProdPropValue1, info.ProdPropValue2, info.ProdPropValue3, info.ProdPropValue4, info.ProdPropValue5,
                                (info.Quantity == null || info.Quantity == 0) ? null : info.Quantity, info.UnitPrice, amount,
                                info.ProdRemarks,  info.ProjectName, info.PurchasePropValue1, info.PurchasePropValue2, info.PurchasePropValue3, info.Remarks);
                        }
                        break;
                    case ModuleType.Report_ProductOrderJournalOfProject:
                        {
                            // The project name leads this row, so it is not repeated among the
                            // trailing remark fields as it is in the other three layouts.
                            dt.Rows.Add(
                                info.ProjectName,

                                info.BillDate,
                                info.BillCustomNo, info.SupplierName,
                                info.ProdCustomNo, info.ProdName, info.DescItem, info.Unit,
                                info.ProdPropValue1, info.ProdPropValue2, info.ProdPropValue3, info.ProdPropValue4, info.ProdPropValue5,
                                (info.Quantity == null || info.Quantity == 0) ? null : info.Quantity, info.UnitPrice, amount,
                                info.ProdRemarks, info.PurchasePropValue1, info.PurchasePropValue2, info.PurchasePropValue3, info.Remarks);
                        }
                        break;
                    // Other module types add no rows, leaving the detail table with columns only.
                    default: break;
                }
                index++;
            }
            // The detail table is added first, so it sits at Tables[0] and the summary table at
            // Tables[1].
            ds.Tables.Add(dt);

            #region 基本信息

            ////項目ごとにデータソーステーブルを作成
            DataTable supportInfotable = new DataTable();

            supportInfotable.TableName = "基本信息";

            List<string> titleList= Quabevo.Data.Service.Base.TableMataData.LoadTableMataDataTitles(base.ModuleType); 

            foreach (var item in titleList)
            {
                switch (item)
                {
                    // The two total columns are typed double; the remaining titles become string
                    // columns.
                    case "合计数量":
                    case "合计金额":
                        supportInfotable.Columns.Add(item, typeof(double));
                        break;
                    default:
                        supportInfotable.Columns.Add(item);
                        break;
                }
            }

            // Each journal layout adds a single summary row of First, Third and Fourth in that
            // order, which must match the title metadata order. Other module types leave this
            // table empty.
            switch (base.ModuleType)
            {
                case ModuleType.Report_ProductOrderJournalOfDefault:
                    //出荷報告書（日）
                    supportInfotable.Rows.Add(
                        this._currentInfo.First,
                        this._currentInfo.Third,
                        this._currentInfo.Fourth);
                    break;
                case ModuleType.Report_ProductOrderJournalOfProd:
                    supportInfotable.Rows.Add(
                        this._currentInfo.First,
                        this._currentInfo.Third,
                        this._currentInfo.Fourth);
                    break;
                case ModuleType.Report_ProductOrderJournalOfSupplier:
                    //月報
                    supportInfotable.Rows.Add(
                        this._currentInfo.First,
                        this._currentInfo.Third,
                        this._currentInfo.Fourth);
                    break;
                case ModuleType.Report_ProductOrderJournalOfProject:
                    supportInfotable.Rows.Add(
                        this._currentInfo.First,
                        this._currentInfo.Third,
                        this._currentInfo.Fourth);
                    break;
                default: break;
            }
            ds.Tables.Add(supportInfotable);
            #endregion
            return ds;
        }
    }
}
