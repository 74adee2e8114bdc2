/*
 * Carries the cell style that the format-cells dialog edits, together with a record of which parts
 * have been assigned. Every style setter stores its value and adds its own name to a shared set,
 * and each matching Is…Set method checks that set. An applying step can therefore copy only the
 * assigned parts and leave the rest of the cells' style alone. Value, RowCount and ColumnCount are
 * plain inputs and are not tracked. The list of added custom formats is static, so every instance
 * shares it for the life of the process.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// The style the format-cells dialog edits for the selected cells. Each style value remembers
    /// whether it was set, so applying the dialog writes only what the user (or the selection) set.
    /// </summary>
    public class FormatCellStyleInfo
    {
        /// <summary>
        /// Names of the assigned properties. Entries are only ever added and never removed, so once
        /// a property is set it stays marked for the life of the object. Each setter and its check
        /// must use exactly the same name string.
        /// </summary>
        private readonly HashSet<string> _setProperties = new HashSet<string>();

        /// <summary>
        /// Custom number formats added in this session, offered again by the number page.
        /// </summary>
        public static readonly List<string> AddedCustomFormatItems = new List<string>();

        /// <summary>
        /// The value of the first selected cell (the number page previews its format on it).
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Rows and columns of the selection (the border page offers inside borders when above 1).
        /// </summary>
        public int RowCount { get; set; }

        /// <summary>
        /// Read together with RowCount; neither count is recorded in the set.
        /// </summary>
        public int ColumnCount { get; set; }

        private Brush _background;

        public Brush Background
        {
            get { return _background; }
            // Any assignment marks the property, even null or the value it already holds: setting
            // Background to null still makes IsBackgroundSet return true.
            set { _background = value; _setProperties.Add("Background"); }
        }

        public bool IsBackgroundSet()
        {
            return _setProperties.Contains("Background");
        }

        /// <summary>
        /// Tracked separately from Background, so a caller can tell a theme colour from a plain
        /// brush by which of the two was set.
        /// </summary>
        private string _backgroundThemeColor;

        public string BackgroundThemeColor
        {
            get { return _backgroundThemeColor; }
            set { _backgroundThemeColor = value; _setProperties.Add("BackgroundThemeColor"); }
        }

        public bool IsBackgroundThemeColorSet()
        {
            return _setProperties.Contains("BackgroundThemeColor");
        }

        private Brush _foreground;

        public Brush Foreground
        {
            get { return _foreground; }
            set { _foreground = value; _setProperties.Add("Foreground"); }
        }

        public bool IsForegroundSet()
        {
            return _setProperties.Contains("Foreground");
        }

        private string _foregroundThemeColor;

        public string ForegroundThemeColor
        {
            get { return _foregroundThemeColor; }
            set { _foregroundThemeColor = value; _setProperties.Add("ForegroundThemeColor"); }
        }

        public bool IsForegroundThemeColorSet()
        {
            return _setProperties.Contains("ForegroundThemeColor");
        }

        /// <summary>
        /// Each border edge is tracked on its own. An unset edge keeps a null BorderLine, while an
        /// edge explicitly set to null is marked as set.
        /// </summary>
        private BorderLine _borderTop;

        public BorderLine BorderTop
        {
            get { return _borderTop; }
            set { _borderTop = value; _setProperties.Add("BorderTop"); }
        }

        public bool IsBorderTopSet()
        {
            return _setProperties.Contains("BorderTop");
        }

        private BorderLine _borderBottom;

        public BorderLine BorderBottom
        {
            get { return _borderBottom; }
            set { _borderBottom = value; _setProperties.Add("BorderBottom"); }
        }

        public bool IsBorderBottomSet()
        {
            return _setProperties.Contains("BorderBottom");
        }

        private BorderLine _borderLeft;

        public BorderLine BorderLeft
        {
            get { return _borderLeft; }
            set { _borderLeft = value; _setProperties.Add("BorderLeft"); }
        }

        public bool IsBorderLeftSet()
        {
            return _setProperties.Contains("BorderLeft");
        }

        private BorderLine _borderRight;

        public BorderLine BorderRight
        {
            get { return _borderRight; }
            set { _borderRight = value; _setProperties.Add("BorderRight"); }
        }

        public bool IsBorderRightSet()
        {
            return _setProperties.Contains("BorderRight");
        }

        /// <summary>
        /// Inner lines between rows. BorderInsideV covers the lines between columns, matching the
        /// border page's use of RowCount and ColumnCount above 1.
        /// </summary>
        private BorderLine _borderInsideH;

        public BorderLine BorderInsideH
        {
            get { return _borderInsideH; }
            set { _borderInsideH = value; _setProperties.Add("BorderInsideH"); }
        }

        public bool IsBorderInsideHSet()
        {
            return _setProperties.Contains("BorderInsideH");
        }

        private BorderLine _borderInsideV;

        public BorderLine BorderInsideV
        {
            get { return _borderInsideV; }
            set { _borderInsideV = value; _setProperties.Add("BorderInsideV"); }
        }

        public bool IsBorderInsideVSet()
        {
            return _setProperties.Contains("BorderInsideV");
        }

        private FontFamily _fontFamily;

        public FontFamily FontFamily
        {
            get { return _fontFamily; }
            set { _fontFamily = value; _setProperties.Add("FontFamily"); }
        }

        public bool IsFontFamilySet()
        {
            return _setProperties.Contains("FontFamily");
        }

        /// <summary>
        /// Value-type fields hold their default, 0 here, until set. Read FontSize only after
        /// IsFontSizeSet returns true, or a zero size would be applied.
        /// </summary>
        private double _fontSize;

        public double FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; _setProperties.Add("FontSize"); }
        }

        public bool IsFontSizeSet()
        {
            return _setProperties.Contains("FontSize");
        }

        /// <summary>
        /// FontStyle, FontWeight and FontStretch are WPF structs, so an unset default looks the
        /// same as a chosen default; only the set flag tells them apart.
        /// </summary>
        private FontStyle _fontStyle;

        public FontStyle FontStyle
        {
            get { return _fontStyle; }
            set { _fontStyle = value; _setProperties.Add("FontStyle"); }
        }

        public bool IsFontStyleSet()
        {
            return _setProperties.Contains("FontStyle");
        }

        private FontWeight _fontWeight;

        public FontWeight FontWeight
        {
            get { return _fontWeight; }
            set { _fontWeight = value; _setProperties.Add("FontWeight"); }
        }

        public bool IsFontWeightSet()
        {
            return _setProperties.Contains("FontWeight");
        }

        private FontStretch _fontStretch;

        public FontStretch FontStretch
        {
            get { return _fontStretch; }
            set { _fontStretch = value; _setProperties.Add("FontStretch"); }
        }

        public bool IsFontStretchSet()
        {
            return _setProperties.Contains("FontStretch");
        }

        /// <summary>
        /// Null both when unset and when null was assigned; only IsFormatterSet tells the two cases
        /// apart.
        /// </summary>
        private IFormatter _formatter;

        public IFormatter Formatter
        {
            get { return _formatter; }
            set { _formatter = value; _setProperties.Add("Formatter"); }
        }

        public bool IsFormatterSet()
        {
            return _setProperties.Contains("Formatter");
        }

        /// <summary>
        /// Enum fields start at the enum's zero value, and only the set flag separates that from an
        /// explicit choice of the same value.
        /// </summary>
        private CellHorizontalAlignment _horizontalAlignment;

        public CellHorizontalAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set { _horizontalAlignment = value; _setProperties.Add("HorizontalAlignment"); }
        }

        public bool IsHorizontalAlignmentSet()
        {
            return _setProperties.Contains("HorizontalAlignment");
        }

        private CellVerticalAlignment _verticalAlignment;

        public CellVerticalAlignment VerticalAlignment
        {
            get { return _verticalAlignment; }
            set { _verticalAlignment = value; _setProperties.Add("VerticalAlignment"); }
        }

        public bool IsVerticalAlignmentSet()
        {
            return _setProperties.Contains("VerticalAlignment");
        }

        /// <summary>
        /// Booleans start false. Assigning false marks the property, so an explicit false is
        /// applied while an unset one is skipped.
        /// </summary>
        private bool _locked;

        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; _setProperties.Add("Locked"); }
        }

        public bool IsLockedSet()
        {
            return _setProperties.Contains("Locked");
        }

        private bool _underline;

        public bool Underline
        {
            get { return _underline; }
            set { _underline = value; _setProperties.Add("Underline"); }
        }

        public bool IsUnderlineSet()
        {
            return _setProperties.Contains("Underline");
        }

        private bool _strikethrough;

        public bool Strikethrough
        {
            get { return _strikethrough; }
            set { _strikethrough = value; _setProperties.Add("Strikethrough"); }
        }

        public bool IsStrikethroughSet()
        {
            return _setProperties.Contains("Strikethrough");
        }

        /// <summary>
        /// Nothing here bounds the indent, so a negative value is stored as given.
        /// </summary>
        private int _textIndent;

        public int TextIndent
        {
            get { return _textIndent; }
            set { _textIndent = value; _setProperties.Add("TextIndent"); }
        }

        public bool IsTextIndentSet()
        {
            return _setProperties.Contains("TextIndent");
        }

        private bool _wordWrap;

        public bool WordWrap
        {
            get { return _wordWrap; }
            set { _wordWrap = value; _setProperties.Add("WordWrap"); }
        }

        public bool IsWordWrapSet()
        {
            return _setProperties.Contains("WordWrap");
        }

        /// <summary>
        /// Recorded in the set under the name IsMergedCell, which is also the property's own name.
        /// </summary>
        private bool _isMergedCell;

        public bool IsMergedCell
        {
            get { return _isMergedCell; }
            set { _isMergedCell = value; _setProperties.Add("IsMergedCell"); }
        }

        public bool IsMergedCellSet()
        {
            return _setProperties.Contains("IsMergedCell");
        }

        /// <summary>
        /// The name ShrikToFit is used alike in the field, the property and the set entry. Renaming
        /// one of these strings without the others breaks IsShrikToFitSet.
        /// </summary>
        private bool _shrikToFit;

        public bool ShrikToFit
        {
            get { return _shrikToFit; }
            set { _shrikToFit = value; _setProperties.Add("ShrikToFit"); }
        }

        public bool IsShrikToFitSet()
        {
            return _setProperties.Contains("ShrikToFit");
        }
    }
}
