/*
 * Edits the borders of a cell range in a WPF dialog page and previews them. It loads six edges
 * (top, bottom, left, right, inside horizontal and inside vertical) from a FormatCellStyleInfo and
 * lets the user change them with preset buttons, per-edge toggle buttons, line-style lists and a
 * color picker, redrawing the preview grid after each change. The current pen (style plus color)
 * lives in _currentLineStyle; the list and color handlers fill it, and updateBordeLine and
 * SetLineInfo turn it into BorderLine values. Every edit goes through a property setter that also
 * raises a per-edge flag, and ValidateValue copies only flagged edges back into the style object,
 * so edges the user never touched keep their loaded value.
 */
using Quabevo.Module.CustomOutPut.Common;
using GrapeCity.Windows.SpreadSheet.Data;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Quabevo.Core.WPF.Common;
using DesignResources = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// Interaction logic for BorderView.xaml
    /// </summary>
    public partial class BorderView : System.Windows.Controls.UserControl, IDesignerDialogControl
    {

        #region 变量
        /// <summary>
        /// 命令
        /// </summary>
        private ICommand _command;
        /// <summary>
        /// 实际修改的value
        /// </summary>
        private object _value;
        /// <summary>
        /// Style object handed to the constructor. Init reads the starting borders from it, and
        /// ValidateValue writes the edited ones back into it. It may be null, in which case Init
        /// reads from an empty style and nothing is written back.
        /// </summary>
        private FormatCellStyleInfo _borderStyleInfo;
        /// <summary>
        /// The pen the user has picked: line style from the style lists and a plain or theme color
        /// from the picker. Init creates it, and the edge buttons and presets read it when they
        /// build new lines.
        /// </summary>
        private BorderLineInfo _currentLineStyle;

        /// <summary>
        /// Each edge has a value field and a matching flag. The field is what the preview draws.
        /// The flag turns true only when the edge is assigned through its property, and a null
        /// assignment counts too. Init writes the fields directly, so loading alone leaves every
        /// flag false.
        /// </summary>
        private BorderLine _borderTop;
        private bool _borderTopSet;
        private BorderLine _borderBottom;
        private bool _borderBottomSet;
        private BorderLine _borderLeft;
        private bool _borderLeftSet;
        private BorderLine _borderRight;
        private bool _borderRightSet;
        private BorderLine _borderInsideH;
        private bool _borderInsideHSet;
        private BorderLine _borderInsideV;
        private bool _borderInsideVSet;
        #endregion




        #region 构造函数
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="style"></param>
        public BorderView(FormatCellStyleInfo style)
        {
            // Runs first because Init, InitResources and InitBorderDecoration all touch named
            // elements created from the XAML.
            InitializeComponent();
            BorderStyleInfo = style;
            Init();
            // The preview lines are sized from previewContainer's ActualWidth and ActualHeight, so
            // they must be rebuilt whenever the size changes. Init draws no lines itself, so this
            // handler, or a later button click, produces the first preview.
            this.SizeChanged += BorderView_SizeChanged;//控件大小改变后，边框的设置相应的改变
        }
        #endregion



        #region 属性
        /// <summary>
        /// 命令
        /// </summary>
        public ICommand Command { get => _command; set => _command = value; }

        /// <summary>
        /// 实际修改的value
        /// </summary>
        public object Value { get => _value; set => _value = value; }
        /// <summary>
        /// 样式
        /// </summary>
        private FormatCellStyleInfo BorderStyleInfo { get => _borderStyleInfo; set => _borderStyleInfo = value; }


        /// <summary>
        /// Shows or hides the first line-style list. Hiding uses Hidden rather than Collapsed, so
        /// the list keeps its layout space. The getter is true only while the list is Visible.
        /// </summary>
        internal bool ShowLineStyle1
        {
            get
            {
                var visible = lineStyle1.Visibility == Visibility.Visible;
                return visible;
            }
            set
            {
                if (value)
                {
                    lineStyle1.Visibility = Visibility.Visible;
                }
                else
                {
                    lineStyle1.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Same rule as ShowLineStyle1, applied to the second line-style list.
        /// </summary>
        internal bool ShowLineStyle2
        {
            get
            {
                var visible = lineStyle2.Visibility == Visibility.Visible;
                return visible;
            }
            set
            {
                if (value)
                {
                    lineStyle2.Visibility = Visibility.Visible;
                }
                else
                {
                    lineStyle2.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Passes straight through to the description text block. InitResources sets its starting
        /// text, so a value set after construction replaces that text.
        /// </summary>
        internal string Description
        {
            get
            {
                return textBlockDescription.Text;
            }
            set
            {
                textBlockDescription.Text = value;
            }
        }



        /// <summary>
        /// The setter always raises _borderTopSet, even for null. Clearing the top edge therefore
        /// counts as a change, and ValidateValue will write null into the style.
        /// </summary>
        private BorderLine BorderTop
        {
            get
            {
                return _borderTop;
            }
            set
            {
                _borderTop = value;
                _borderTopSet = true;
            }
        }

        /// <summary>
        /// Same set-and-flag rule as BorderTop, for the bottom edge.
        /// </summary>
        private BorderLine BorderBottom
        {
            get
            {
                return _borderBottom;
            }
            set
            {
                _borderBottom = value;
                _borderBottomSet = true;
            }
        }

        /// <summary>
        /// Same set-and-flag rule as BorderTop, for the left edge.
        /// </summary>
        private BorderLine BorderLeft
        {
            get
            {
                return _borderLeft;
            }
            set
            {
                _borderLeft = value;
                _borderLeftSet = true;
            }
        }

        /// <summary>
        /// Same set-and-flag rule as BorderTop, for the right edge.
        /// </summary>
        private BorderLine BorderRight
        {
            get
            {
                return _borderRight;
            }
            set
            {
                _borderRight = value;
                _borderRightSet = true;
            }
        }


        /// <summary>
        /// Same set-and-flag rule, for the horizontal line between rows. Only the insideH button
        /// and the inside preset assign it.
        /// </summary>
        private BorderLine BorderInsideH
        {
            get
            {
                return _borderInsideH;
            }
            set
            {
                _borderInsideH = value;
                _borderInsideHSet = true;
            }
        }

        /// <summary>
        /// Same set-and-flag rule, for the vertical line between columns.
        /// </summary>
        private BorderLine BorderInsideV
        {
            get
            {
                return _borderInsideV;
            }
            set
            {
                _borderInsideV = value;
                _borderInsideVSet = true;
            }
        }

        #endregion

        #region 验证值

        /// <summary>
        /// 验证值
        /// </summary>
        /// <returns></returns>
        public bool ValidateValue()
        {
            // Copies back only the edges whose flag is raised, so an edge loaded but never edited
            // keeps whatever the style object already holds. With a null style nothing is copied.
            if (BorderStyleInfo != null)
            {
                if (_borderLeftSet)
                    BorderStyleInfo.BorderLeft = _borderLeft;
                if (_borderRightSet)
                    BorderStyleInfo.BorderRight = _borderRight;
                if (_borderTopSet)
                    BorderStyleInfo.BorderTop = _borderTop;
                if (_borderBottomSet)
                    BorderStyleInfo.BorderBottom = _borderBottom;
                if (_borderInsideHSet)
                    BorderStyleInfo.BorderInsideH = _borderInsideH;
                if (_borderInsideVSet)
                    BorderStyleInfo.BorderInsideV = _borderInsideV;
            }
            // Always reports success; the method has no input that can be rejected.
            return true;
        }

        #endregion

        #region 实现方法
        /// <summary>
        /// Loads the starting state. Edges are read from the style, or from a new empty
        /// FormatCellStyleInfo when none was given, and written straight to the fields so no change
        /// flag is raised. Then the inside buttons are enabled to match the range shape, the
        /// preview decoration is built, and the line-style lists are preselected.
        /// </summary>
        private void Init()
        {
            InitResources();

            this.LineStylePanel.Height = 116.0;

            // The fallback style lets the rest of Init read RowCount, ColumnCount and the edges
            // without null checks. It is not stored, so BorderStyleInfo stays null and
            // ValidateValue writes nothing.
            FormatCellStyleInfo borderStyleInfo = this.BorderStyleInfo ?? new FormatCellStyleInfo();
            this._currentLineStyle = new BorderLineInfo();
            this._borderTop = borderStyleInfo.BorderTop;
            this._borderBottom = borderStyleInfo.BorderBottom;
            this._borderLeft = borderStyleInfo.BorderLeft;
            this._borderRight = borderStyleInfo.BorderRight;
            this._borderInsideH = borderStyleInfo.BorderInsideH;
            this._borderInsideV = borderStyleInfo.BorderInsideV;

            // A range with one row has no line between rows, and a range with one column has no
            // line between columns. For example, 3 rows by 1 column disables only the two vertical
            // inside buttons, while 1 by 1 disables all five inside controls.
            if (borderStyleInfo.RowCount == 1 && borderStyleInfo.ColumnCount == 1)
            {
                this.insideBtn.IsEnabled = false;
                this.insideHButton.IsEnabled = false;
                this.insideHButton2.IsEnabled = false;
                this.insideVButton.IsEnabled = false;
                this.insideVButton2.IsEnabled = false;
            }
            else if (borderStyleInfo.ColumnCount == 1)
            {
                this.insideVButton.IsEnabled = false;
                this.insideVButton2.IsEnabled = false;
            }
            else if (borderStyleInfo.RowCount == 1)
            {
                this.insideHButton.IsEnabled = false;
                this.insideHButton2.IsEnabled = false;
            }

            // Built before the list selection below, because every branch of the switch returns
            // early and would skip any later step.
            this.InitBorderDecoration(borderStyleInfo);
            BorderLine borderLine = this._borderLeft;
            // A common line is preselected only when the left edge is set, the other three outer
            // edges equal it, and each inside edge is either absent or equal to it. For example,
            // four Dashed outer edges with no inside edges select color from that line and index 2
            // in both lists. Any mix falls to the else branch.
            if (borderLine != null && Object.Equals(borderStyleInfo.BorderRight, borderLine) && Object.Equals(borderStyleInfo.BorderTop, borderLine) && Object.Equals(borderStyleInfo.BorderBottom, borderLine) && ((borderStyleInfo.BorderInsideH == null || Object.Equals(borderStyleInfo.BorderInsideH, borderLine)) && (borderStyleInfo.BorderInsideV == null || Object.Equals(borderStyleInfo.BorderInsideV, borderLine))))
            {
                // A theme color name takes precedence over the plain Color and is resolved to a
                // concrete color through SpreadUtility.GetThemeColor.
                if (!string.IsNullOrWhiteSpace(borderLine.ThemeColor))
                {
                    System.Windows.Media.Color color = SpreadUtility.GetThemeColor(borderLine.ThemeColor);
                    this.borderColor.SelectedColor = color;
                }
                else
                {
                    this.borderColor.SelectedColor = borderLine.Color;
                }
                // The first seven styles, None through Thin, sit at indexes 0 to 6 in both lists.
                // The medium, slanted, thick and double styles exist only in lineStyle1 at indexes
                // 7 to 13, so for them lineStyle2 keeps its current selection.
                switch (borderLine.Style)
                {
                    case BorderLineStyle.None:
                        this.lineStyle1.SelectedIndex = 0;
                        this.lineStyle2.SelectedIndex = 0;
                        return;
                    case BorderLineStyle.Dotted:
                        this.lineStyle1.SelectedIndex = 1;
                        this.lineStyle2.SelectedIndex = 1;
                        return;
                    case BorderLineStyle.Dashed:
                        this.lineStyle1.SelectedIndex = 2;
                        this.lineStyle2.SelectedIndex = 2;
                        return;
                    case BorderLineStyle.DashDotDot:
                        this.lineStyle1.SelectedIndex = 3;
                        this.lineStyle2.SelectedIndex = 3;
                        return;
                    case BorderLineStyle.DashDot:
                        this.lineStyle1.SelectedIndex = 4;
                        this.lineStyle2.SelectedIndex = 4;
                        return;
                    case BorderLineStyle.Hair:
                        this.lineStyle1.SelectedIndex = 5;
                        this.lineStyle2.SelectedIndex = 5;
                        return;
                    case BorderLineStyle.Thin:
                        this.lineStyle1.SelectedIndex = 6;
                        this.lineStyle2.SelectedIndex = 6;
                        return;
                    case BorderLineStyle.MediumDashDotDot:
                        this.lineStyle1.SelectedIndex = 7;
                        return;
                    case BorderLineStyle.SlantedDashDot:
                        this.lineStyle1.SelectedIndex = 8;
                        return;
                    case BorderLineStyle.MediumDashDot:
                        this.lineStyle1.SelectedIndex = 9;
                        return;
                    case BorderLineStyle.MediumDashed:
                        this.lineStyle1.SelectedIndex = 10;
                        return;
                    case BorderLineStyle.Medium:
                        this.lineStyle1.SelectedIndex = 11;
                        return;
                    case BorderLineStyle.Thick:
                        this.lineStyle1.SelectedIndex = 12;
                        return;
                    case BorderLineStyle.Double:
                        this.lineStyle1.SelectedIndex = 13;
                        return;
                    // Any style not listed above leaves both lists as they are.
                    default:
                        return;
                }
            }
            else
            {
                // Mixed or missing borders fall back to index 6, the index the switch above pairs
                // with Thin. The color picker is left unchanged.
                this.lineStyle1.SelectedIndex = 6;
                this.lineStyle2.SelectedIndex = 6;
            }
        }

        /// <summary>
        /// Fills the labels from the spreadsheet designer's resource strings, so the texts follow
        /// that library's localization.
        /// </summary>
        private void InitResources()
        {

            this.groupBoxLine.Header = DesignResources.FormatCellsDialog_Border_LineHeader_Border;
            this.textBlockLineStyle.Text = DesignResources.FormatCellsDialog_Border_Line;
            this.textBlockLineColor.Text = DesignResources.FormatCellsDialog_Border_Color;
            this.textBlockPresets.Text = DesignResources.FormatCellsDialog_Border_LineHeader_Presets;
            this.textBlockNoeBorder.Text = DesignResources.FormatCellsDialog_Border_LineType_None;
            this.textBlockOutlineBorder.Text = DesignResources.FormatCellsDialog_Border_ButtonText_Outline;
            this.textBlockInSideBorder.Text = DesignResources.FormatCellsDialog_Border_ButtonText_Inside;
            this.textBlockBorderLine.Text = DesignResources.FormatCellsDialog_Border_Line;
            this.textBlockDescription.Text = DesignResources.FormatCellsDialog_Border_Description;
        }

        /// <summary>
        /// Makes the arrow keys wrap around the line-style list. With 14 items at index 13, Right
        /// or Down goes to 0. At index 0, or with nothing selected (-1), Left or Up goes to 13.
        /// Marking the event handled stops the ListBox's own arrow-key navigation from also
        /// running.
        /// </summary>
        private void lineStyle_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox != null && listBox.HasItems)
            {
                switch (e.Key)
                {
                    case Key.Left:
                    case Key.Up:
                        listBox.SelectedIndex = ((listBox.SelectedIndex <= 0) ? (listBox.Items.Count - 1) : (--listBox.SelectedIndex));
                        e.Handled = true;
                        break;
                    case Key.Right:
                    case Key.Down:
                        listBox.SelectedIndex = ((listBox.SelectedIndex >= listBox.Items.Count - 1) ? 0 : (++listBox.SelectedIndex));
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Each list item carries the style's enum name in its Tag. Items without a Tag, or a null
        /// selection, leave the pen's style unchanged.
        /// </summary>
        private void lineStyle_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox != null)
            {
                ListBoxItem listBoxItem = listBox.SelectedItem as ListBoxItem;
                if (listBoxItem != null && listBoxItem.Tag != null)
                {
                    _currentLineStyle.LineStyle = ConvertToBorderLineStyle(listBoxItem.Tag.ToString());
                }
            }
        }

        /// <summary>
        /// The picker's SelectedColor can hold either a theme color name (a string) or a Color. A
        /// string goes to LineThemeColor and a Color to LineColor, and each branch leaves the other
        /// field as it was. Null or any other type sets the plain color to black.
        /// </summary>
        private void borderColor_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            if (borderColor.SelectedColor != null)
            {
                object ss = borderColor.SelectedColor;
                if (ss is string)
                {
                    _currentLineStyle.LineThemeColor = ss as string;
                }
                else if (ss is Color)
                {
                    _currentLineStyle.LineColor = (Color)ss;
                }
                else
                {
                    _currentLineStyle.LineColor = Colors.Black;
                }
            }
            else
            {
                _currentLineStyle.LineColor = Colors.Black;
            }
        }

        /// <summary>
        /// Rebuilds the preview lines at the new size.
        /// </summary>
        private void BorderView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            DrawBorderLines();
        }

        /// <summary>
        /// None preset: clears all six edges through their setters, which raises every flag so
        /// ValidateValue will clear them in the style, then redraws.
        /// </summary>
        private void noneButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.SetNone();
            this.DrawBorderLines();
        }

        /// <summary>
        /// Outline preset: applies the current pen to the four outer edges; a None pen clears them
        /// instead.
        /// </summary>
        private void outlineButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.SetOutline(_currentLineStyle);
            this.DrawBorderLines();
        }

        /// <summary>
        /// Inside preset: applies the current pen to the inside edges the range shape allows; a
        /// None pen clears them.
        /// </summary>
        private void insideButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.SetInside(_currentLineStyle);
            this.DrawBorderLines();
        }

        /// <summary>
        /// Works as a toggle for one edge. With a None pen it always returns null, which removes
        /// the edge. Otherwise it builds a line from the pen, preferring the theme color name over
        /// the plain color. If that line Equals the edge already in place it returns null, so a
        /// second click with the same pen removes the edge; if not, the new line replaces the edge.
        /// </summary>
        private BorderLine updateBordeLine(BorderLine borderLine)
        {
            if (this._currentLineStyle.LineStyle != BorderLineStyle.None)
            {
                BorderLine newBorderLine;
                if (!string.IsNullOrEmpty(_currentLineStyle.LineThemeColor))
                {
                    newBorderLine = new BorderLine(_currentLineStyle.LineThemeColor, _currentLineStyle.LineStyle);
                }
                else
                {
                    newBorderLine = new BorderLine(_currentLineStyle.LineColor, _currentLineStyle.LineStyle);
                }

                if (!newBorderLine.Equals(borderLine)) return newBorderLine;
            }
            return null;
        }

        /// <summary>
        /// Assigns through the property so the edge is flagged, checks the button only when a line
        /// remains, and redraws. The other five edge handlers follow the same pattern.
        /// </summary>
        private void outlineTopButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BorderTop = updateBordeLine(BorderTop);
            outlineTopButton.IsChecked = BorderTop != null;
            this.DrawBorderLines();
        }

        /// <summary>
        /// Only clickable for ranges with more than one column, because Init disables this button
        /// otherwise.
        /// </summary>
        private void insideVButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BorderInsideV = updateBordeLine(BorderInsideV);
            insideVButton.IsChecked = BorderInsideV != null;
            this.DrawBorderLines();
        }

        /// <summary>
        /// Same toggle pattern as the top edge, for the bottom edge.
        /// </summary>
        private void outlineBottomButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BorderBottom = updateBordeLine(BorderBottom);
            outlineBottomButton.IsChecked = BorderBottom != null;
            this.DrawBorderLines();
        }

        /// <summary>
        /// Same toggle pattern as the top edge, for the left edge.
        /// </summary>
        private void outlineLeftButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BorderLeft = updateBordeLine(BorderLeft);
            outlineLeftButton.IsChecked = BorderLeft != null;
            this.DrawBorderLines();
        }


        /// <summary>
        /// Only clickable for ranges with more than one row, because Init disables this button
        /// otherwise.
        /// </summary>
        private void insideHButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BorderInsideH = updateBordeLine(BorderInsideH);
            insideHButton.IsChecked = BorderInsideH != null;
            this.DrawBorderLines();
        }

        /// <summary>
        /// Same toggle pattern as the top edge, for the right edge.
        /// </summary>
        private void outlineRightButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BorderRight = updateBordeLine(BorderRight);
            outlineRightButton.IsChecked = BorderRight != null;
            this.DrawBorderLines();
        }



        /// <summary>
        /// Nulls every edge through the setters and unchecks all six edge buttons, keeping the
        /// button states in step with the fields.
        /// </summary>
        private void SetNone()
        {
            this.BorderLeft = null;
            this.BorderRight = null;
            this.BorderTop = null;
            this.BorderBottom = null;
            this.BorderInsideV = null;
            this.BorderInsideH = null;
            this.outlineLeftButton.IsChecked = false;
            this.outlineRightButton.IsChecked = false;
            this.outlineTopButton.IsChecked = false;
            this.outlineBottomButton.IsChecked = false;
            this.insideHButton.IsChecked = false;
            this.insideVButton.IsChecked = false;
        }

        /// <summary>
        /// Passes the pen on with only the outer group selected.
        /// </summary>
        private void SetOutline(BorderLineInfo lineInfo)
        {
            this.SetLineInfo(lineInfo, true, false);
        }

        /// <summary>
        /// Passes the pen on with only the inside group selected.
        /// </summary>
        private void SetInside(BorderLineInfo lineInfo)
        {
            this.SetLineInfo(lineInfo, false, true);
        }

        /// <summary>
        /// Applies one pen to the chosen group of edges. A null pen or a None style clears that
        /// group and unchecks its buttons. Otherwise each edge gets its own new BorderLine, using
        /// the theme color name when one is present and the plain color when not.
        /// </summary>
        private void SetLineInfo(BorderLineInfo lineInfo, bool outline, bool inside)
        {
            BorderLineStyle style;
            Color color;

            if (outline)
            {
                if (lineInfo == null || lineInfo.LineStyle == BorderLineStyle.None)
                {
                    this.BorderLeft = null;
                    this.BorderRight = null;
                    this.BorderTop = null;
                    this.BorderBottom = null;
                    this.outlineLeftButton.IsChecked = false;
                    this.outlineRightButton.IsChecked = false;
                    this.outlineTopButton.IsChecked = false;
                    this.outlineBottomButton.IsChecked = false;
                }
                else
                {
                    style = lineInfo.LineStyle;
                    if (!string.IsNullOrWhiteSpace(lineInfo.LineThemeColor))
                    {
                        this.BorderLeft = new BorderLine(lineInfo.LineThemeColor, style);
                        this.BorderRight = new BorderLine(lineInfo.LineThemeColor, style);
                        this.BorderTop = new BorderLine(lineInfo.LineThemeColor, style);
                        this.BorderBottom = new BorderLine(lineInfo.LineThemeColor, style);
                    }
                    else
                    {
                        color = lineInfo.LineColor;
                        this.BorderLeft = new BorderLine(color, style);
                        this.BorderRight = new BorderLine(color, style);
                        this.BorderTop = new BorderLine(color, style);
                        this.BorderBottom = new BorderLine(color, style);
                    }
                    this.outlineLeftButton.IsChecked = true;
                    this.outlineRightButton.IsChecked = true;
                    this.outlineTopButton.IsChecked = true;
                    this.outlineBottomButton.IsChecked = true;
                }
            }
            if (inside)
            {
                if (lineInfo == null || lineInfo.LineStyle == BorderLineStyle.None)
                {
                    this.BorderInsideV = null;
                    this.BorderInsideH = null;
                    this.insideHButton.IsChecked = false;
                    this.insideVButton.IsChecked = false;
                }
                else
                {
                    style = lineInfo.LineStyle;
                    if (!string.IsNullOrWhiteSpace(lineInfo.LineThemeColor))
                    {
                        // A vertical inside line needs more than one column, and a horizontal one
                        // needs more than one row; otherwise the edge is set to null. For example,
                        // 1 row by 3 columns sets InsideV and clears InsideH. With a null
                        // BorderStyleInfo both inside edges become null.
                        if (this.BorderStyleInfo != null && this.BorderStyleInfo.ColumnCount > 1)
                            this.BorderInsideV = new BorderLine(lineInfo.LineThemeColor, style);
                        else
                            this.BorderInsideV = null;
                        if (this.BorderStyleInfo != null && this.BorderStyleInfo.RowCount > 1)
                            this.BorderInsideH = new BorderLine(lineInfo.LineThemeColor, style);
                        else
                            this.BorderInsideH = null;
                    }
                    else
                    {
                        color = lineInfo.LineColor;
                        if (this.BorderStyleInfo != null && this.BorderStyleInfo.ColumnCount > 1)
                            this.BorderInsideV = new BorderLine(color, style);
                        else
                            this.BorderInsideV = null;
                        if (this.BorderStyleInfo != null && this.BorderStyleInfo.RowCount > 1)
                            this.BorderInsideH = new BorderLine(color, style);
                        else
                            this.BorderInsideH = null;
                    }
                    this.insideHButton.IsChecked = true;
                    this.insideVButton.IsChecked = true;
                }
            }
        }



        /// <summary>
        /// Prepares the static part of the preview. The preview is a 2-by-2 grid. The case is
        /// picked from RowCount and ColumnCount, and it decides which of the eight edge markers are
        /// visible and how many caption TextBlocks are added. A caption can fill one quadrant, span
        /// a row, span a column, or span the whole grid. The captions are TextBlocks, so
        /// ClearBorderLines leaves them in place when lines are redrawn.
        /// </summary>
        private void InitBorderDecoration(FormatCellStyleInfo borderStyleInfo)
        {
            // Several rows and several columns: all eight markers are shown and one caption is
            // placed in each quadrant, giving four cells in the preview.
            if (borderStyleInfo.RowCount > 1 && borderStyleInfo.ColumnCount > 1)
            {
                this.TopLeftPath.Visibility = Visibility.Visible;
                this.TopCenterPath.Visibility = Visibility.Visible;
                this.TopRightPath.Visibility = Visibility.Visible;
                this.LeftCenterPath.Visibility = Visibility.Visible;
                this.RightCenterPath.Visibility = Visibility.Visible;
                this.BottomLeftPath.Visibility = Visibility.Visible;
                this.BottomCenterPath.Visibility = Visibility.Visible;
                this.BottomRightPath.Visibility = Visibility.Visible;
                System.Windows.Controls.TextBlock topLeftCaption = new System.Windows.Controls.TextBlock
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = DesignResources.FormatCellsDialog_Border_PreviewText
                };
                System.Windows.Controls.TextBlock topRightCaption = new System.Windows.Controls.TextBlock
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = DesignResources.FormatCellsDialog_Border_PreviewText
                };
                Grid.SetColumn(topRightCaption, 1);
                System.Windows.Controls.TextBlock bottomLeftCaption = new System.Windows.Controls.TextBlock
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = DesignResources.FormatCellsDialog_Border_PreviewText
                };
                Grid.SetRow(bottomLeftCaption, 1);
                System.Windows.Controls.TextBlock bottomRightCaption = new System.Windows.Controls.TextBlock
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = DesignResources.FormatCellsDialog_Border_PreviewText
                };
                Grid.SetColumn(bottomRightCaption, 1);
                Grid.SetRow(bottomRightCaption, 1);
                this.previewContainer.Children.Add(topLeftCaption);
                this.previewContainer.Children.Add(topRightCaption);
                this.previewContainer.Children.Add(bottomLeftCaption);
                this.previewContainer.Children.Add(bottomRightCaption);
                return;
            }
            // Reached only when there is at most one column. Several rows: the top and bottom
            // middle markers collapse, and two captions, each spanning both columns, stand for two
            // stacked cells.
            if (borderStyleInfo.RowCount > 1)
            {
                this.TopLeftPath.Visibility = Visibility.Visible;
                this.TopCenterPath.Visibility = Visibility.Collapsed;
                this.TopRightPath.Visibility = Visibility.Visible;
                this.LeftCenterPath.Visibility = Visibility.Visible;
                this.RightCenterPath.Visibility = Visibility.Visible;
                this.BottomLeftPath.Visibility = Visibility.Visible;
                this.BottomCenterPath.Visibility = Visibility.Collapsed;
                this.BottomRightPath.Visibility = Visibility.Visible;
                System.Windows.Controls.TextBlock topCaption = new System.Windows.Controls.TextBlock
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = DesignResources.FormatCellsDialog_Border_PreviewText
                };
                Grid.SetColumnSpan(topCaption, 2);
                System.Windows.Controls.TextBlock bottomCaption = new System.Windows.Controls.TextBlock
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = DesignResources.FormatCellsDialog_Border_PreviewText
                };
                Grid.SetRow(bottomCaption, 1);
                Grid.SetColumnSpan(bottomCaption, 2);
                this.previewContainer.Children.Add(topCaption);
                this.previewContainer.Children.Add(bottomCaption);
                return;
            }
            // Reached only when there is at most one row. Several columns: the left and right
            // middle markers collapse, and two captions, each spanning both rows, stand for two
            // side-by-side cells.
            if (borderStyleInfo.ColumnCount > 1)
            {
                this.TopLeftPath.Visibility = Visibility.Visible;
                this.TopCenterPath.Visibility = Visibility.Visible;
                this.TopRightPath.Visibility = Visibility.Visible;
                this.LeftCenterPath.Visibility = Visibility.Collapsed;
                this.RightCenterPath.Visibility = Visibility.Collapsed;
                this.BottomLeftPath.Visibility = Visibility.Visible;
                this.BottomCenterPath.Visibility = Visibility.Visible;
                this.BottomRightPath.Visibility = Visibility.Visible;
                System.Windows.Controls.TextBlock leftCaption = new System.Windows.Controls.TextBlock
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = DesignResources.FormatCellsDialog_Border_PreviewText
                };
                Grid.SetRowSpan(leftCaption, 2);
                System.Windows.Controls.TextBlock rightCaption = new System.Windows.Controls.TextBlock
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = DesignResources.FormatCellsDialog_Border_PreviewText
                };
                Grid.SetColumn(rightCaption, 1);
                Grid.SetRowSpan(rightCaption, 2);
                this.previewContainer.Children.Add(leftCaption);
                this.previewContainer.Children.Add(rightCaption);
                return;
            }
            // A single cell: only the four corner markers stay, and one caption without text
            // covers the whole grid.
            this.TopLeftPath.Visibility = Visibility.Visible;
            this.TopCenterPath.Visibility = Visibility.Collapsed;
            this.TopRightPath.Visibility = Visibility.Visible;
            this.LeftCenterPath.Visibility = Visibility.Collapsed;
            this.RightCenterPath.Visibility = Visibility.Collapsed;
            this.BottomLeftPath.Visibility = Visibility.Visible;
            this.BottomCenterPath.Visibility = Visibility.Collapsed;
            this.BottomRightPath.Visibility = Visibility.Visible;
            System.Windows.Controls.TextBlock cellCaption = new System.Windows.Controls.TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            Grid.SetRowSpan(cellCaption, 2);
            Grid.SetColumnSpan(cellCaption, 2);
            this.previewContainer.Children.Add(cellCaption);
        }

        /// <summary>
        /// Rebuilds every line from the edge fields after clearing the old ones. The fields are
        /// read directly, so drawing raises no change flag. Each outer edge is drawn on the full
        /// preview size and spans the grid, and the edges that meet it are passed to
        /// CellStylesControl.BuildBorderLine as extra arguments.
        /// </summary>
        private void DrawBorderLines()
        {
            this.ClearBorderLines();
            Rect fullBounds = new Rect(0.0, 0.0, this.previewContainer.ActualWidth, this.previewContainer.ActualHeight);
            if (this._borderLeft != null)
            {
                UIElement leftLine = CellStylesControl.BuildBorderLine(fullBounds, this._borderLeft, CellStylesControl.BorderType.Left, null, this._borderTop, null, this._borderBottom, null, null);
                Grid.SetRowSpan(leftLine, 2);
                this.previewContainer.Children.Add(leftLine);
            }
            if (this._borderTop != null)
            {
                UIElement topLine = CellStylesControl.BuildBorderLine(fullBounds, this._borderTop, CellStylesControl.BorderType.Top, null, this._borderLeft, null, this._borderRight, null, null);
                Grid.SetColumnSpan(topLine, 2);
                this.previewContainer.Children.Add(topLine);
            }
            if (this._borderRight != null)
            {
                UIElement rightLine = CellStylesControl.BuildBorderLine(fullBounds, this._borderRight, CellStylesControl.BorderType.Right, this._borderTop, null, this._borderBottom, null, null, null);
                Grid.SetRowSpan(rightLine, 2);
                this.previewContainer.Children.Add(rightLine);
            }
            if (this._borderBottom != null)
            {
                UIElement bottomLine = CellStylesControl.BuildBorderLine(fullBounds, this._borderBottom, CellStylesControl.BorderType.Bottom, this._borderLeft, null, this._borderRight, null, null, null);
                Grid.SetColumnSpan(bottomLine, 2);
                this.previewContainer.Children.Add(bottomLine);
            }
            // Quarter of the preview. For example, a 200 by 120 preview gives 100 by 60. When both
            // inside edges exist, each is drawn as two half-length pieces: the horizontal line as
            // the Bottom edge of the two top cells, and the vertical line as the Right edge of the
            // two left cells.
            Rect quarterBounds = new Rect(0.0, 0.0, this.previewContainer.ActualWidth / 2.0, this.previewContainer.ActualHeight / 2.0);
            if (this._borderInsideH != null)
            {
                if (this._borderInsideV != null)
                {
                    UIElement insideHLeftLine = CellStylesControl.BuildBorderLine(quarterBounds, this._borderInsideH, CellStylesControl.BorderType.Bottom, this._borderLeft, this._borderLeft, this._borderInsideV, this._borderInsideV, this._borderInsideH, null);
                    this.previewContainer.Children.Add(insideHLeftLine);
                    UIElement insideHRightLine = CellStylesControl.BuildBorderLine(quarterBounds, this._borderInsideH, CellStylesControl.BorderType.Bottom, this._borderInsideV, this._borderInsideV, this._borderRight, this._borderRight, null, this._borderInsideH);
                    Grid.SetColumn(insideHRightLine, 1);
                    this.previewContainer.Children.Add(insideHRightLine);
                }
                else
                {
                    // Only the horizontal inside line exists, so it is drawn once as the Bottom
                    // edge of a full-width, half-height area spanning both columns.
                    Rect halfHeightBounds = new Rect(0.0, 0.0, this.previewContainer.ActualWidth, this.previewContainer.ActualHeight / 2.0);
                    UIElement insideHLine = CellStylesControl.BuildBorderLine(halfHeightBounds, this._borderInsideH, CellStylesControl.BorderType.Bottom, this._borderLeft, this._borderLeft, this._borderRight, this._borderRight, null, null);
                    Grid.SetColumnSpan(insideHLine, 2);
                    this.previewContainer.Children.Add(insideHLine);
                }
            }
            if (this._borderInsideV != null)
            {
                if (this._borderInsideH != null)
                {
                    UIElement insideVTopLine = CellStylesControl.BuildBorderLine(quarterBounds, this._borderInsideV, CellStylesControl.BorderType.Right, this._borderTop, this._borderTop, this._borderInsideH, this._borderInsideH, this._borderInsideV, null);
                    this.previewContainer.Children.Add(insideVTopLine);
                    UIElement insideVBottomLine = CellStylesControl.BuildBorderLine(quarterBounds, this._borderInsideV, CellStylesControl.BorderType.Right, this._borderInsideH, this._borderInsideH, this._borderBottom, this._borderBottom, null, this._borderInsideV);
                    Grid.SetRow(insideVBottomLine, 1);
                    this.previewContainer.Children.Add(insideVBottomLine);
                    // Ends the method so the single-piece vertical line below is drawn only when
                    // there is no horizontal inside line.
                    return;
                }
                // Half-width, full-height area whose Right edge lies on the vertical middle of the
                // preview.
                Rect halfWidthBounds = new Rect(0.0, 0.0, this.previewContainer.ActualWidth / 2.0, this.previewContainer.ActualHeight);
                UIElement insideVLine = CellStylesControl.BuildBorderLine(halfWidthBounds, this._borderInsideV, CellStylesControl.BorderType.Right, this._borderTop, this._borderTop, this._borderBottom, this._borderBottom, null, null);
                Grid.SetRowSpan(insideVLine, 2);
                this.previewContainer.Children.Add(insideVLine);
            }
        }

        /// <summary>
        /// Removes every child of the preview grid that is not a TextBlock, which drops the
        /// previous lines while keeping the captions. The children are collected first so the
        /// collection is not changed while it is being enumerated.
        /// </summary>
        private void ClearBorderLines()
        {
            List<UIElement> borderLines = new List<UIElement>();
            foreach (UIElement child in this.previewContainer.Children)
            {
                if (!(child is TextBlock))
                {
                    borderLines.Add(child);
                }
            }
            foreach (UIElement borderLine in borderLines)
            {
                this.previewContainer.Children.Remove(borderLine);
            }
        }


        /// <summary>
        /// Parses a list item's Tag as a BorderLineStyle name. The parse is case-sensitive, so
        /// "Thin" gives Thin while "thin" fails. Unknown text gives None, and a None pen makes the
        /// edge buttons and presets clear edges instead of drawing them.
        /// </summary>
        private BorderLineStyle ConvertToBorderLineStyle(string text)
        {
            BorderLineStyle result;
            if (!Enum.TryParse(text, out result))
            {
                result = BorderLineStyle.None;
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Names the six edges the view edits: the four outer edges, then the horizontal and
        /// vertical inside lines.
        /// </summary>
        private enum BorderViewType
        {
            OutlineLeft,
            OutlineRight,
            OutlineTop,
            OutlineBottom,
            InsideH,
            InsideV
        }
    }
}
