/*
 * Supplies the fixed Chinese interface texts of the print template designer. These cover the
 * colour gallery, the format-cells dialog pages, number formats, page setup, print margins, the
 * page layout ribbon and the designer title. Each static property returns a literal string, so
 * there is no culture lookup and every read gives the same text. Entries that read the same, such
 * as the custom category and the custom name prefix, are separate properties, so each can be
 * changed on its own.
 */
namespace GrapeCity.Windows.SpreadSheet.Design.Properties
{
    /// <summary>
    /// The print designer's own interface texts (labels of its dialogs, galleries and page setup).
    /// </summary>
    public static class Resources
    {
        public static string BuiltInCategory
        {
            // Category label for built-in entries; CustomCategory below is its counterpart.
            get { return "内置"; }
        }

        public static string ColorGallery_Automatic
        {
            // The colour gallery texts that follow name the automatic choice, more colours, no
            // colour, and the standard and theme colour headings.
            get { return "自动"; }
        }

        public static string ColorGallery_MoreColors
        {
            get { return "其他颜色..."; }
        }

        public static string ColorGallery_NoColor
        {
            get { return "无颜色"; }
        }

        public static string ColorGallery_StandardColors
        {
            get { return "标准色"; }
        }

        public static string ColorGallery_ThemeColors
        {
            get { return "主题颜色"; }
        }

        public static string CustomCategory
        {
            get { return "自定义"; }
        }

        /// <summary>
        /// Returns the same text as CustomCategory but is a separate entry, so changing one leaves
        /// the other as it is.
        /// </summary>
        public static string CustomNamePrefix
        {
            get { return "自定义"; }
        }

        public static string FormatCellsDialog_Alignment_Horizontal
        {
            // The letter in parentheses follows the Windows habit of marking a control's access
            // key.
            get { return "水平对齐(H):"; }
        }

        public static string FormatCellsDialog_Alignment_MergeCells
        {
            get { return "合并单元格(M)"; }
        }

        public static string FormatCellsDialog_Alignment_ShrinkToFitCells
        {
            get { return "缩小字体填充(K)"; }
        }

        public static string FormatCellsDialog_Alignment_TextAlignment
        {
            get { return "文本对齐方式"; }
        }

        public static string FormatCellsDialog_Alignment_TextControl
        {
            get { return "文本控制"; }
        }

        public static string FormatCellsDialog_Alignment_Vertical
        {
            get { return "垂直对齐(V):"; }
        }

        public static string FormatCellsDialog_Alignment_WrapCells
        {
            get { return "自动换行(W)"; }
        }

        public static string FormatCellsDialog_Border_ButtonText_Inside
        {
            get { return "内部(I)"; }
        }

        public static string FormatCellsDialog_Border_ButtonText_Outline
        {
            get { return "外边框(O)"; }
        }

        public static string FormatCellsDialog_Border_Color
        {
            get { return "颜色(C):"; }
        }

        public static string FormatCellsDialog_Border_Description
        {
            // Instruction on the border page: click the presets, the preview sketch or the buttons
            // above to add border styles.
            get { return "单击预置选项、预览草图及上面的按钮可以添加边框样式。"; }
        }

        public static string FormatCellsDialog_Border_Line
        {
            get { return "线条"; }
        }

        public static string FormatCellsDialog_Border_LineHeader_Border
        {
            get { return "边框"; }
        }

        public static string FormatCellsDialog_Border_LineHeader_Presets
        {
            get { return "预置"; }
        }

        public static string FormatCellsDialog_Border_LineType_None
        {
            get { return "无"; }
        }

        public static string FormatCellsDialog_Border_PreviewText
        {
            get { return "文本"; }
        }

        public static string FormatCellsDialog_DecimalPlaces
        {
            get { return "小数位数(D):"; }
        }

        public static string FormatCellsDialog_Delete
        {
            // Uses the letter D, the same letter as FormatCellsDialog_DecimalPlaces above.
            get { return "删除(D)"; }
        }

        public static string FormatCellsDialog_Fill_Sample
        {
            get { return "示例"; }
        }

        public static string FormatCellsDialog_Indent
        {
            get { return "缩进(I):"; }
        }

        public static string FormatCellsDialog_NegativeNumbers
        {
            get { return "负数(N):"; }
        }

        public static string FormatCellsDialog_Number_CurrencyDescription
        {
            get { return "货币格式用于表示一般货币数值。"; }
        }

        public static string FormatCellsDialog_Number_NumberDescription
        {
            get { return "数值格式用于一般数字的表示。"; }
        }

        public static string FormatCellsDialog_Symbol
        {
            get { return "货币符号(S):"; }
        }

        public static string FormatCellsDialog_Type
        {
            get { return "类型(T):"; }
        }

        public static string FormatCellsDialog_Use1000Separator
        {
            // Contains a {0} placeholder, so the text must pass through string.Format before
            // display, or the braces appear literally.
            get { return "使用千位分隔符({0})(U)"; }
        }

        public static string NumberFormatView_Category
        {
            get { return "分类(C):"; }
        }

        public static string NumberFormatView_Msg1
        {
            // Message shown when a number format the user typed cannot be used.
            get { return "无法使用输入的数字格式。"; }
        }

        public static string NumberFormatView_generalShow
        {
            // Explains that the general cell format contains no particular number format.
            get { return "常规单元格格式不包含任何特定的数字格式。"; }
        }

        public static string NumberFormatterCurrency
        {
            get { return "货币"; }
        }

        public static string NumberFormatter_General
        {
            get { return "常规"; }
        }

        public static string NumberFormatter_Number
        {
            get { return "数值"; }
        }

        public static string PageSetupDialog_Title
        {
            get { return "页面设置"; }
        }

        /// <summary>
        /// The print page labels keep the Pring prefix, and callers must refer to these exact
        /// names.
        /// </summary>
        public static string PringPage_AdjustTo
        {
            get { return "缩放比例(A):"; }
        }

        public static string PringPage_BestFitColumns
        {
            get { return "最适合的列宽"; }
        }

        public static string PringPage_BestFitRows
        {
            get { return "最适合的行高"; }
        }

        public static string PringPage_Explain
        {
            get { return "打印选项"; }
        }

        public static string PringPage_FitTo
        {
            get { return "调整为(F):"; }
        }

        public static string PringPage_Landscape
        {
            get { return "横向(L)"; }
        }

        public static string PringPage_NormalSize
        {
            // Starts with the percent sign, so the text reads as a percentage of normal size only
            // when it follows a number.
            get { return "% 正常尺寸"; }
        }

        public static string PringPage_PageRange
        {
            get { return "打印范围"; }
        }

        public static string PringPage_PageSWideBy
        {
            // Pairs with PringPage_Tall: the page-width and page-height labels that follow
            // PringPage_FitTo.
            get { return "页宽"; }
        }

        public static string PringPage_PageSize
        {
            get { return "纸张大小(Z):"; }
        }

        public static string PringPage_Portrait
        {
            get { return "纵向(T)"; }
        }

        public static string PringPage_PrintOnlyRowsWithData
        {
            get { return "只打印有数据的行"; }
        }

        public static string PringPage_Scaling
        {
            get { return "缩放"; }
        }

        public static string PringPage_Tall
        {
            get { return "页高"; }
        }

        public static string Print
        {
            get { return "打印"; }
        }

        public static string PrintMargin_Bottom
        {
            get { return "下(B):"; }
        }

        public static string PrintMargin_CenterOnPage
        {
            get { return "居中方式"; }
        }

        public static string PrintMargin_Footer
        {
            get { return "页脚(F):"; }
        }

        public static string PrintMargin_Header
        {
            get { return "页眉(A):"; }
        }

        public static string PrintMargin_Horizontally
        {
            get { return "水平(Z)"; }
        }

        public static string PrintMargin_Left
        {
            get { return "左(L):"; }
        }

        public static string PrintMargin_Right
        {
            get { return "右(R):"; }
        }

        public static string PrintMargin_SpecialRegions
        {
            get { return "页边距"; }
        }

        public static string PrintMargin_String
        {
            // Tells the user that margins are given in inches; any conversion of entered values
            // must agree with this text.
            get { return "页边距单位为英寸。"; }
        }

        public static string PrintMargin_Top
        {
            get { return "上(T):"; }
        }

        public static string PrintMargin_Vertically
        {
            get { return "垂直(V)"; }
        }

        public static string PrintPageStep_Margins
        {
            // Same text as PrintMargin_SpecialRegions, but used as the name of the margins step
            // beside PrintPageStep_Page.
            get { return "页边距"; }
        }

        public static string PrintPageStep_Page
        {
            get { return "页面"; }
        }

        public static string RibbonPageLayoutTab_LastCustomSettingMargin
        {
            // Ribbon margin presets: the last custom setting, followed by the narrow, normal and
            // wide margins.
            get { return "上次的自定义设置"; }
        }

        public static string RibbonPageLayoutTab_NarrowMargin
        {
            get { return "窄"; }
        }

        public static string RibbonPageLayoutTab_NormalMargin
        {
            get { return "普通"; }
        }

        public static string RibbonPageLayoutTab_WideMargin
        {
            get { return "宽"; }
        }

        public static string SortOption_Orientation
        {
            get { return "方向"; }
        }

        public static string SpreadDesignerTitle
        {
            // Window title with a {0} placeholder, which must be filled through string.Format just
            // like FormatCellsDialog_Use1000Separator.
            get { return "打印模板设计器 {0}"; }
        }
    }
}
