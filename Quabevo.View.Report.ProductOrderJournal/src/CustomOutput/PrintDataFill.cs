/*
 * Builds the DataSet that the print output reads for the product order journal reports: a detail
 * table with one row per journal line and a basic-info table with one summary row. The constructor
 * takes a four-part tuple from the object it also hands to the base class. GetData takes column
 * names from TableMataData for the current ModuleType, types the numeric ones as double, and fills
 * rows whose field order depends on which of the four journal views (default, by product, by
 * supplier, by project) is active. Rows are added by position, so the metadata's column order and
 * each row array's value order must match.
 */
using System.Collections.Generic;
using System.Data;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;

namespace Quabevo.View.Report.ProductOrderJournal.CustomOutput
{
  public class PrintDataFill : PrintDataFillBase
  {
    //标头属性信息
    public CommonTuple<string, IList<ProductOrderJournalAccountDetailInfo>, double, decimal> _currentInfo;
    /// <summary>
    /// The object is passed unchanged to the base constructor and is also kept here as the typed
    /// tuple used by GetData.
    /// </summary>
    public PrintDataFill(ModuleType moduleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
      : base(moduleType, currentInfo, _messagePopUpPanel)
    {
      // The as cast gives null when currentInfo is any other type, and GetData reads
      // _currentInfo.Second and .First without a null check. So the caller must pass this exact
      // tuple: First is the title text, Second the detail lines, Third the total quantity and
      // Fourth the total amount.
      _currentInfo = currentInfo as CommonTuple<string, IList<ProductOrderJournalAccountDetailInfo>, double, decimal>;
    }

    public override DataSet GetData()
    {
      DataSet ds = new DataSet();
      #region 详细信息表
      DataTable dt = new DataTable();
      // The name sets this table apart from the basic-info table in the same DataSet.
      dt.TableName = "详细信息";

      // The list's count and order must match the object arrays built below. DataRow.Rows.Add
      // throws ArgumentException when an array holds more values than there are columns.
      List<string> detailfieldnames = TableMataData.LoadTableMataDataFields(ModuleType);
      foreach (string detailfieldname in detailfieldnames)
      {
        switch (detailfieldname)
        {
          // Only these three fields get double columns. Every other name becomes a string column,
          // so dates and other values are stored in their converted string form.
          case "数量":
          case "单价":
          case "金额":
            dt.Columns.Add(detailfieldname, typeof(double));
            continue;
          default:
            dt.Columns.Add(detailfieldname);
            continue;
        }
      }

      int i = 1;  //序号
      foreach (ProductOrderJournalAccountDetailInfo iterInfo in _currentInfo.Second)
      {
        i++;
       //金额
        decimal? Amount = iterInfo.Amount;
        // Each case builds a 28-value array in a different order. Any other module type falls to
        // default and adds no row, which leaves a detail table with columns but no data.
        switch (ModuleType)
        {
          // The default view begins with bill date, delivery deadline, address and contract
          // number, then the supplier, product, quantity and price block, then project, purchase
          // properties and our contact.
          case ModuleType.Report_ProductOrderJournalOfDefault:
            //日期、客户公司OutbAccount、联系人、联系电话、合同号
            dt.Rows.Add(new object[] { iterInfo.BillDate,//交货日期
                          iterInfo.DeliveryDeadlineDate,//交货期限
                          iterInfo.DeliveryAddress,//交货地点
                          iterInfo.BillCustomNo,//合同号
                          iterInfo.SupplierName,//客户公司
                          iterInfo.SupplierContacterName,//联系人
                          iterInfo.SupplierMobile,//联系电话
                          iterInfo.ProdCustomNo,//产品编码
                          iterInfo.ProdName,//产品名称
                          iterInfo.DescItem,//描述
                          iterInfo.Unit,//单位
                          iterInfo.ProdPropValue1,//属性1
                          iterInfo.ProdPropValue2,//属性2
                          iterInfo.ProdPropValue3,//属性3
                          iterInfo.ProdPropValue4,//属性4
                          iterInfo.ProdPropValue5,//属性5
                          iterInfo.Quantity, //数量
                          iterInfo.UnitPrice,//单价
                          Amount,//金额
                          iterInfo.ProdRemarks,//备注
                          iterInfo.ProjectName,//项目
                          iterInfo.PurchasePropValue1,//属性1
                          iterInfo.PurchasePropValue2,//属性2
                          iterInfo.PurchasePropValue3,//属性3
                          iterInfo.Remarks,//备注
                          iterInfo.OurName,//招招
                          iterInfo.OurContacterName,//联系人
                          iterInfo.OurTelNo});//联系电话
            break;
          // The product view moves the nine product fields to the front. The other fields keep the
          // default order.
          case ModuleType.Report_ProductOrderJournalOfProd:

            dt.Rows.Add(new object[]{iterInfo.ProdCustomNo,//产品编码
                          iterInfo.ProdName,//产品名称
                          iterInfo.DescItem,//描述
                          iterInfo.Unit,//单位
                          iterInfo.ProdPropValue1,//属性1
                          iterInfo.ProdPropValue2,//属性2
                          iterInfo.ProdPropValue3,//属性3
                          iterInfo.ProdPropValue4,//属性4
                          iterInfo.ProdPropValue5,//属性5
                          iterInfo.BillDate,//交货日期
                          iterInfo.DeliveryDeadlineDate,//交货期限
                          iterInfo.DeliveryAddress,//交货地点
                          iterInfo.BillCustomNo,//合同号
                          iterInfo.SupplierName,//客户公司
                          iterInfo.SupplierContacterName,//联系人
                          iterInfo.SupplierMobile,//联系电话
                          iterInfo.Quantity,//数量
                          iterInfo.UnitPrice,//单价
                          Amount,//金额
                          iterInfo.ProdRemarks,//备注
                          iterInfo.ProjectName,//项目
                          iterInfo.PurchasePropValue1,//属性1
                          iterInfo.PurchasePropValue2,//属性2
                          iterInfo.PurchasePropValue3,//属性3
                          iterInfo.Remarks,//备注
                          iterInfo.OurName,//招招
                          iterInfo.OurContacterName,//联系人
                          iterInfo.OurTelNo});//联系电话
            break;
          // The supplier view starts with the supplier name, contact and phone. A zero quantity is
          // passed as null here, so the cell is blank instead of 0, unlike the default and product
          // views.
          case ModuleType.Report_ProductOrderJournalOfSupplier:

            dt.Rows.Add(new object[]{iterInfo.SupplierName,//供应商公司/客户公司
                          iterInfo.SupplierContacterName,//联系人
                          iterInfo.SupplierMobile,//联系电话
                          iterInfo.BillDate,//交货日期
                          iterInfo.DeliveryDeadlineDate,//交货期限
                          iterInfo.DeliveryAddress,//交货地点
                          iterInfo.BillCustomNo,//合同号
                          iterInfo.ProdCustomNo,//产品编码
                          iterInfo.ProdName,//产品名称
                          iterInfo.DescItem,//描述
                          iterInfo.Unit,//单位
                          iterInfo.ProdPropValue1,//属性1
                          iterInfo.ProdPropValue2,//属性2
                          iterInfo.ProdPropValue3,//属性3
                          iterInfo.ProdPropValue4,//属性4
                          iterInfo.ProdPropValue5,//属性5
                          iterInfo.Quantity == 0 ? null : iterInfo.Quantity,//数量
                          iterInfo.UnitPrice,//单价
                          Amount,//金额
                          iterInfo.ProdRemarks,//备注
                          iterInfo.ProjectName,//项目
                          iterInfo.PurchasePropValue1,//属性1
                          iterInfo.PurchasePropValue2,//属性2
                          iterInfo.PurchasePropValue3,//属性3
                          iterInfo.Remarks,//备注
                          iterInfo.OurName,//招招
                          iterInfo.OurContacterName,//联系人
                          iterInfo.OurTelNo});//联系电话
            break;
          // The project view moves ProjectName to the front and drops it from its later slot, so
          // the row still has 28 values. Like the supplier view, it turns a zero quantity into
          // null.
          case ModuleType.Report_ProductOrderJournalOfProject:
            //日期、客户公司OutbAccount、联系人、联系电话、合同号
            dt.Rows.Add(new object[]{iterInfo.ProjectName,//项目
                          iterInfo.BillDate,//交货日期
                          iterInfo.DeliveryDeadlineDate,//交货期限
                          iterInfo.DeliveryAddress,//交货地点
                          iterInfo.BillCustomNo,//合同号
                          iterInfo.SupplierName,//供应商公司
                          iterInfo.SupplierContacterName,//联系人
                          iterInfo.SupplierMobile,//联系电话
                          iterInfo.ProdCustomNo,//产品编码
                          iterInfo.ProdName,//产品名称
                          iterInfo.DescItem,//描述
                          iterInfo.Unit,//单位
                          iterInfo.ProdPropValue1,//属性1
                          iterInfo.ProdPropValue2,//属性2
                          iterInfo.ProdPropValue3,//属性3
                          iterInfo.ProdPropValue4,//属性4
                          iterInfo.ProdPropValue5,//属性5
                          iterInfo.Quantity == 0 ? null : iterInfo.Quantity,//数量
                          iterInfo.UnitPrice,//单价
                          Amount,//金额
                          iterInfo.ProdRemarks,//备注
                          iterInfo.PurchasePropValue1,//属性1
                          iterInfo.PurchasePropValue2,//属性2
                          iterInfo.PurchasePropValue3,//属性3
                          iterInfo.Remarks,//备注
                          iterInfo.OurName,//招招
                          iterInfo.OurContacterName,//联系人
                          iterInfo.OurTelNo});//联系电话
            break;
          default:
            break;
        }
      }
      #endregion
      // Because the detail table is added first, it is table 0 in the DataSet and the basic-info
      // table is table 1.
      ds.Tables.Add(dt);

      #region 基本信息表
      DataTable dsBasic = new DataTable();
      dsBasic.TableName = "基本信息";
      // Column names for the summary row come from the title metadata, not the field metadata.
      // Only the two total columns are typed as double.
      List<string> basictitles = TableMataData.LoadTableMataDataTitles(ModuleType);
      foreach (string basictitlename in basictitles)
      {
        switch (basictitlename)
        {
          case "合计数量":
          case "合计金额":
            dsBasic.Columns.Add(basictitlename, typeof(double));
            continue;
          default:
            dsBasic.Columns.Add(basictitlename);
            continue;
        }
      }
      //name,合计数量，合计金额
        switch (ModuleType)
        {
          // All four cases add the same three values in the same order: First, Third, then Fourth.
          // For example, a title with 12.5 and 300m gives the row {title, 12.5, 300}. The decimal
          // is stored in the double column. The title list must therefore hold exactly these three
          // columns in this order.
          case ModuleType.Report_ProductOrderJournalOfDefault:
            dsBasic.Rows.Add(new object[]{_currentInfo.First,//供应商公司
            _currentInfo.Third,//合计数量
            _currentInfo.Fourth});//合计金额
            break;
          case ModuleType.Report_ProductOrderJournalOfProd:
            dsBasic.Rows.Add(new object[]{_currentInfo.First,//供应商公司
             _currentInfo.Third,//合计数量
             _currentInfo.Fourth});//合计金额
            break;
          case ModuleType.Report_ProductOrderJournalOfSupplier:
            dsBasic.Rows.Add(new object[]{_currentInfo.First,//供应商公司
              _currentInfo.Third,//合计数量
              _currentInfo.Fourth});//合计金额
            break;
          case ModuleType.Report_ProductOrderJournalOfProject:
            dsBasic.Rows.Add(new object[]{_currentInfo.First,//供应商公司
              _currentInfo.Third,//合计数量
              _currentInfo.Fourth});//合计金额
            break;
        }

      // A module type outside the four cases still gets this table with its columns but with no
      // summary row.
      ds.Tables.Add(dsBasic);
      #endregion
      return ds;
    }
  }
}
