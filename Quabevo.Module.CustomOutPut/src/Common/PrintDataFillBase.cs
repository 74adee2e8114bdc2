/*
 * Fills a GcSpreadSheet print template from a DataSet that subclasses build, with PrintBuilder
 * doing the cell lookups and writes. The data has a detail table, whose columns match cells marked
 * "*", and a head table marked "#". FillGrid grows each extend-table row to fit the detail rows
 * and then writes values. ClearGrid either turns custom names into tags or undoes a fill. GetData
 * is called again on every fill or clear.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quabevo.Data.Entity;
using Quabevo.Core.WPF.Infrastructure.Controls;
using GrapeCity.Windows.SpreadSheet.UI;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Common {
  /// <summary>
  /// Subclasses supply GetData, ModuleType and AddCustomField; a missing detail or head table in
  /// GetData's result makes the column loops throw NullReferenceException.
  /// </summary>
  public abstract class PrintDataFillBase<T> : IPrintDataFill where T : BillInfo {
    /// <summary>
    /// Kept for subclasses; the base class never reads it.
    /// </summary>
    protected readonly T _currentInfo;
    public abstract ModuleType ModuleType { get; }
    public abstract DataSet GetData();
    /// <summary>
    /// 设置当前打印对象默认的打印方向。
    /// </summary>
    public virtual PrintPageOrientation PageOrientation {
      get { return PrintPageOrientation.Portrait; }
    }
    /// <summary>
    /// 设置当前打印对象默认的高度
    /// </summary>
    public virtual int height {
      get { return 700; }
    }
    /// <summary>
    /// 设置当前打印对象默认的宽度
    /// </summary>
    public virtual int width {
      get { return 1020; }
    }

    private PopUpPanelControl _messagePopUpPanel;
    public PopUpPanelControl MessagePopUpPanel {
      get => _messagePopUpPanel;
      set => _messagePopUpPanel = value;
    }
    public PrintDataFillBase(T currentInfo, PopUpPanelControl _messagePopUpPanel) {
      _currentInfo      = currentInfo;
      MessagePopUpPanel = _messagePopUpPanel;
    }

    public abstract void AddCustomField(GcSpreadSheet spreadSheet, string templateName);

    /// <summary>
    /// 模板清空
    /// </summary>
    /// <param name="spreadSheet">电子表格</param>
    public void ClearGrid(GcSpreadSheet spreadSheet, TemplateDataType templateDataType = TemplateDataType.ClearValue) {
      var ds = GetData();
      var dtDetail = ds.Tables["详细信息"];
      var dtHead = ds.Tables["基本信息"];
      // Any other templateDataType value does nothing beyond calling GetData.
      if(templateDataType == TemplateDataType.Load) {
        // Shared by ref across both loops, so head columns carry on from the row the detail
        // columns reached.
        var currRow = 0;
        foreach(DataColumn dc in dtDetail.Columns) {
          PrintBuilder.SetSpreadSheetTagByCustomName(spreadSheet, dc, "*", ref currRow);
        }
        foreach(DataColumn dc in dtHead.Columns) {
          PrintBuilder.SetSpreadSheetTagByCustomName(spreadSheet, dc, "#", ref currRow);
        }
        spreadSheet.ClearCustomNames();
      }

      if(templateDataType == TemplateDataType.ClearValue) {
        List<int> dtlRows = null;
        List<int> tempDtlRows;
        foreach(DataColumn dc in dtDetail.Columns) {
          tempDtlRows = new List<int>();
          PrintBuilder.SetSpreadSheetValueBytag(spreadSheet, dc, "*", ref tempDtlRows);
          // Only the first detail column's row list is kept; later columns fill lists that are
          // thrown away.
          if(dtlRows == null) {
            dtlRows = tempDtlRows;
          }
        }
        // Removes as many rows as FillGrid inserted. With 4 detail rows, 3 rows under each found
        // row are removed; with 1 row the count is 0, so the detail row count must not change
        // between fill and clear.
        if(dtlRows != null && dtDetail.Rows.Count > 0) {
          foreach(var r in dtlRows) {
            int currBlankRow = r;
            //用于删除插入的有效数据
            spreadSheet.ActiveSheet.RemoveRows(currBlankRow + 1, dtDetail.Rows.Count - 1);
          }
        }

        foreach(DataColumn dc in dtHead.Columns) {
          // dtlRows is still null here when the detail table has no columns.
          PrintBuilder.SetSpreadSheetValueBytag(spreadSheet, dc, "#", ref dtlRows);
        }
      }
    }

    /// <summary>
    /// 打印数据填充
    /// </summary>
    /// <param name="spreadSheet">电子表格</param>
    public void FillGrid(GcSpreadSheet spreadSheet) {
      var ds = GetData();
      var dtDetail = ds.Tables["详细信息"];
      // One template row already exists, so 3 detail rows give 2 inserted rows; an empty table
      // gives -1 and the insert loop is skipped.
      var dtRowCount = dtDetail.Rows.Count - 1;

      var exTableIndexs = PrintBuilder.FindExtendTableIndexes(spreadSheet);

      // 不要去掉最后一行
      foreach(var i in exTableIndexs) {
        for(var j = 0; j < dtRowCount; j++) {
          spreadSheet.ActiveSheet.AddRows(i + j + 1, 1,
                                          SheetArea.Cells);
          // Copies the template row's formula, style and tag into the new row.
          spreadSheet.Sheets[0].CopyTo(i, -1, i + j + 1, -1, 1, -1,
                                       CopyToOption.Formula |
                                       CopyToOption.Style |
                                       CopyToOption.Tag);
        }
      }

      for(var i = 0; i < dtDetail.Rows.Count; i++) {
        foreach(DataColumn dc in dtDetail.Columns) {
          PrintBuilder.SetSpreadSheetValue(spreadSheet, dtDetail, dc, i);
        }
      }

      var dtHead = ds.Tables["基本信息"];
      // Head values always come from the head table's first row.
      foreach(DataColumn dc in dtHead.Columns) {
        PrintBuilder.SetSpreadSheetValue(spreadSheet, dtHead, dc, 0);
      }
    }
  }
}
