/*
 * A dialog that lets the user pick a field of the current module and writes it into one
 * spreadsheet cell as a marker value with a matching tag. The constructor keeps the area type,
 * sheet, target cell and module. Init then fills the combo box from TableMataData field or title
 * metadata, filtered by GetValidItems. On OK, SetSpreadSheetValue counts how many tags in the
 * active sheet already refer to the chosen field. SetValue then writes the cell text and a tag
 * with that count appended, so repeated uses of one field stay distinct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GrapeCity.Windows.SpreadSheet.UI;
using Quabevo.Module.Bill.Base;
using Quabevo.Data.Service.Base;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet;
using Quabevo.Data.Entity;


namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// Interaction logic for SystemFieldSelection.xaml
    /// </summary>
    public partial class SystemFieldSelection : Window
    {
        #region Fields

        /// <summary>
        /// Module whose metadata supplies the list of selectable names in Init.
        /// </summary>
        protected ModuleType _moduleType { get; set; }
        /// <summary>
        /// Target cell; only the cell at its Row and Column is written by SetValue.
        /// </summary>
        protected CellRange cell { get; set; }
        protected GcSpreadSheet gcSpread { get; set; }

        /// <summary>
        /// Chooses both the metadata source in Init and the marker character in SetValue: DataArea
        /// uses fields and "*", every other area type uses titles and "#".
        /// </summary>
        protected TemplateAreaType AreaType { get; set; }

        #endregion



        //初始化种类对话框
        public SystemFieldSelection(TemplateAreaType _areaType, GcSpreadSheet _gcSpread, CellRange _cell, ModuleType moduleType)
        {
            // All four values are stored before Init runs because Init reads AreaType and
            // _moduleType; Init also has to follow InitializeComponent, which creates
            // fieldsComboBox.
            cell = _cell;
            _moduleType = moduleType;
            gcSpread = _gcSpread;
            AreaType = _areaType;
            this.InitializeComponent();
            Init();
        }

        //初始化
        private void Init()
        {
            List<string> fieldNames;

            // DataArea reads field metadata and any other area type reads title metadata; both
            // lists then pass through the same filter.
            if (AreaType == TemplateAreaType.DataArea)
            {
                List<Core.Infrastructure.CommonTuple<string, Boolean>> tableMataDataFields = TableMataData.ParseTableMataDataFields2(_moduleType);
                fieldNames = GetValidItems(tableMataDataFields);
            }
            else
            {
                List<Core.Infrastructure.CommonTuple<string, Boolean>> tableMataDataFields = TableMataData.ParseTableMataDataTitles2(_moduleType);
                fieldNames = GetValidItems(tableMataDataFields);
            }


            // Names are added in the order GetValidItems returned them, and plain names are not
            // de-duplicated, so a repeated plain name shows twice.
            foreach (string name in fieldNames)
            {
                this.fieldsComboBox.Items.Add(name);
            }
        }

        ///返回当前模块的有效项
        ///返回所有不属于自定义属性范围的 或者 已经被启用的自定义属性字段
        private List<string> GetValidItems(List<Core.Infrastructure.CommonTuple<string, bool>> items)
        {
            List<string> validItems = new List<string>();

            foreach (Core.Infrastructure.CommonTuple<string, bool> kvp in items)
            {
                // First holds the field name; Second flags whether the name belongs to the
                // custom-property range.
                string name = kvp.First;//keyField
                bool included = kvp.Second;

                //不是自定义属性
                if (!included)
                {
                    // Names outside the custom-property range are always kept, with no duplicate
                    // check.
                    validItems.Add(name);
                }
                else
                {
                    //是自定义属性，且该属性已经启用(显示名标志不等于""、空)
                    string displayMark =
                        name.Replace(TableMataData.BillCustomPropSubfix, string.Empty)
                        .Replace(TableMataData.SupplierCustomPropSubfix, string.Empty)
                        .Replace(TableMataData.CustomerCustomPropSubfix, string.Empty)
                         .Replace(TableMataData.ProdCustomPropSubfix, string.Empty);

                    // Replace removes each suffix wherever it occurs in the name, so a name made
                    // only of a suffix becomes empty and is skipped; otherwise the name is skipped
                    // when TableMataData.IsIncludeMark returns true for what remains.
                    if (string.IsNullOrEmpty(displayMark) || TableMataData.IsIncludeMark(displayMark))
                    {
                        continue;
                    }
                    else
                    {
                        // A custom-property name is added at most once, even if the metadata lists
                        // it more than once.
                        if (!validItems.Contains(name))
                        {
                            validItems.Add(name);
                        }
                    }
                }
            }

            return validItems;
        }

        private void ButtonOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //得到当前选中名字
            string selectedName = (string)this.fieldsComboBox.SelectedItem;

            // With no spreadsheet or no field selected the dialog just closes and nothing is written.
            if (gcSpread != null && selectedName != null)
            {
                //判断次数大于1次的时候, 输出不输出前缀
                int count = SetSpreadSheetValue(gcSpread, selectedName);
                // Example: with no earlier tag for the field, count is 0 and the tag is the marker
                // plus the bare name. A second placement finds that tag, gets 1 and stores the
                // name plus "1"; a third gets 2. From 10 matches on, nothing is written.
                if (count >= 1 && count <= 9)
                {
                    SetValue(AreaType, selectedName, count.ToString());
                }
                else if (count == 0)
                {
                    SetValue(AreaType, selectedName, "");
                }
                else
                {
                    // 选择其他单据属性，再试一下
                    Special.Theme.Views.MessageDialogView.ShowWarning(Owner, "PleaseSelectOtherFieldMsg", Special.Theme.Views.MessageDialogButton.OK);
                    // Returning before Close keeps the dialog open so the user can choose another
                    // field.
                    return;
                }
            }
            this.Close();


        }

        /// <summary>
        /// 设置字段的值
        /// </summary>
        private void SetValue(TemplateAreaType AreaType, string fieldname, string prefix)
        {
            // The cell text shows only the marker and name; the count goes into the tag, which is
            // what SetSpreadSheetValue later scans.
            if (AreaType == TemplateAreaType.DataArea)
            {
                gcSpread.ActiveSheet.SetValue(cell.Row, cell.Column, "*" + fieldname);
                gcSpread.ActiveSheet.SetTag(cell.Row, cell.Column, "*" + fieldname + prefix);
            }
            else
            {
                gcSpread.ActiveSheet.SetValue(cell.Row, cell.Column, "#" + fieldname);
                gcSpread.ActiveSheet.SetTag(cell.Row, cell.Column, "#" + fieldname + prefix);
            }
        }

        /// <summary>
        /// 如果同一字段，出现两次及两次以上，则从第二次开始要加数字以示区别
        /// </summary>
        private int SetSpreadSheetValue(GcSpreadSheet spreadSheet, string _columnName)
        {
            int count = 0;

            int rowMaxIndex = spreadSheet.ActiveSheet.RowCount;
            int columnMaxIndex = spreadSheet.ActiveSheet.ColumnCount;

            for (int i = 0; i < rowMaxIndex; i++)
            {
                for (int j = 0; j < columnMaxIndex; j++)
                {
                    // Every cell of the active sheet is scanned, including the target cell.
                    // Picking the same field again for a cell that already holds it therefore
                    // counts that cell too.
                    object tag = spreadSheet.ActiveSheet.GetTag(i, j);
                    if (tag != null)
                    {
                        if (tag is String)
                        {
                            string tagStr = (string)tag;
                            // Stripping both markers makes data-area and title-area tags for the
                            // same field count together; tags that are not strings are ignored.
                            tagStr = tagStr.Replace("*", "");
                            tagStr = tagStr.Replace("#", "");
                            if (_columnName == tagStr)
                            {
                                count++;
                            }

                            // Tags numbered from 1 to 10 also match, so each earlier placement
                            // adds one to the count whatever its own number is.
                            for (int c = 1; c <= 10; c++)
                            {
                                if (_columnName + c == tagStr)
                                {
                                    count++;
                                }
                            }
                        }
                    }
                }
            }

            return count;
        }
    }
}
