/*
 * Alignment page of the cell-format dialog: it loads the horizontal and vertical alignment,
 * indent, wrap, shrink-to-fit and merge settings from a FormatCellStyleInfo into the controls, and
 * writes back only what the user changes. Each setting is held as a value plus a "set" flag; Init
 * fills the values without raising the flags, and the control handlers set values through private
 * properties that raise them. ValidateValue then copies only flagged values into the style object.
 * The constructor's order matters: Init runs before any event handler is attached, so the
 * controls' initial values are not mistaken for user edits.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Module.CustomOutPut.Common;
using GrapeCity.Windows.SpreadSheet.Data;
using Quabevo.Core.WPF.Common.LanguageEx;
using System.Collections.Generic;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// 单元格格式-对齐方式.xaml 的交互逻辑
    /// </summary>
    public partial class AlignmentView : UserControl, IDesignerDialogControl
    {
        /// <summary>
        /// Each value field has a matching Set flag, and ValidateValue writes a value back only
        /// when its flag is true, so untouched settings keep whatever the style object already had,
        /// including an unset state.
        /// </summary>
        private CellHorizontalAlignment horizontalAlignment;
        private bool horizontalAlignmentSet;
        private CellVerticalAlignment verticalAlignment;
        private bool verticalAlignmentSet;
        private int indent;
        private bool indentSet;
        private bool wrapText;
        private bool wrapTextSet;
        private bool shrinkToFit;
        private bool shrinkToFitSet;
        private bool mergeCells;
        private bool mergeCellsSet;

        public ICommand Command { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// The style object that is both read in Init and updated in ValidateValue; Init
        /// dereferences it without a null check, so the constructor needs a non-null style.
        /// </summary>
        private FormatCellStyleInfo AlignmentStyleInfo { get; set; }

        /// <summary>
        /// Display text comes from LanguageReader while the enum key is what the combo box selects,
        /// through DisplayMemberPath "Value" and SelectedValuePath "Key"; General exists only for
        /// horizontal alignment.
        /// </summary>
        private readonly Dictionary<CellHorizontalAlignment, string> cellHorizontalAlignments =
            new Dictionary<CellHorizontalAlignment, string>
                                {
                                    {CellHorizontalAlignment.Left, LanguageReader.GetValue("ToLeft")},
                                    {CellHorizontalAlignment.Center, LanguageReader.GetValue("ToCenter")},
                                    {CellHorizontalAlignment.Right, LanguageReader.GetValue("ToRight")},
                                    {CellHorizontalAlignment.General, LanguageReader.GetValue("Convention")}
                                };

        private readonly Dictionary<CellVerticalAlignment, string> cellVerticalAlignments =
            new Dictionary<CellVerticalAlignment, string>
                                {
                                    {CellVerticalAlignment.Top, LanguageReader.GetValue("ToUp")},
                                    {CellVerticalAlignment.Center, LanguageReader.GetValue("ToCenter")},
                                    {CellVerticalAlignment.Bottom, LanguageReader.GetValue("ToDown")}
                                };

        /// <summary>
        /// Initializes a new instance of the <see cref="AlignmentView"/> class.
        /// </summary>
        public AlignmentView(FormatCellStyleInfo style)
        {
            InitializeComponent();
            this.AlignmentStyleInfo = style;
            // Handlers are attached only after Init, because Init assigns SelectedValue,
            // indentBox.Value and IsChecked; if the handlers were attached first, those
            // assignments would raise the Set flags and ValidateValue would write back every
            // setting even when the user changed nothing.
            Init();

            hAlignComboBox.SelectionChanged += hAlignComboBox_SelectionChanged;
            vAlignComboBox.SelectionChanged += vAlignComboBox_SelectionChanged;
            indentBox.ValueChanged += indentBox_ValueChanged;

            // Click, unlike Checked, comes from user interaction, so the IsChecked values assigned
            // in Init do not mark these settings as changed.
            wrapCheckBox.Click += wrapCheckBox_Click;
            mergedCheckBox.Click += mergedCheckBox_Click;
            shrikToFitCheckBox.Click += shrikToFitCheckBox_Click;
        }

        #region Init

        /// <summary>
        /// Fills labels and check box captions from the spreadsheet designer's resource strings.
        /// </summary>
        private void InitResources()
        {
            this.textBlockTextAlignment.Text = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.FormatCellsDialog_Alignment_TextAlignment;
            this.textBlockTextControl.Text = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.FormatCellsDialog_Alignment_TextControl;
            this.textBlockHorizontal.Text = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.FormatCellsDialog_Alignment_Horizontal;
            this.textBlockVertical.Text = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.FormatCellsDialog_Alignment_Vertical;
            this.mergedCheckBox.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.FormatCellsDialog_Alignment_MergeCells;
            this.shrikToFitCheckBox.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.FormatCellsDialog_Alignment_ShrinkToFitCells;
            this.wrapCheckBox.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.FormatCellsDialog_Alignment_WrapCells;
            this.textBlockIndent.Text = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.FormatCellsDialog_Indent;
        }

        #endregion Init

        #region IDesignerDialogControl Members

        /// <summary>
        /// 选择的样式
        /// </summary>
        private CellHorizontalAlignment CellHorizontalAlignment
        {
            get
            {
                return this.horizontalAlignment;
            }
            set
            {
                this.horizontalAlignment = value;
                // Setting through this property marks the value as user-chosen; Init assigns the
                // backing field directly to avoid this.
                horizontalAlignmentSet = true;
            }
        }

        private CellVerticalAlignment CellVerticalAlignment
        {
            get
            {
                return this.verticalAlignment;
            }
            set
            {
                this.verticalAlignment = value;
                verticalAlignmentSet = true;
            }
        }

        private int Indent
        {
            get
            {
                return indent;
            }
            set
            {
                indent = value;
                indentSet = true;
            }
        }

        private bool WrapeText
        {
            get
            {
                return wrapText;
            }
            set
            {
                wrapText = value;
                wrapTextSet = true;
            }
        }

        private bool ShrinkToFit
        {
            get
            {
                return shrinkToFit;
            }
            set
            {
                shrinkToFit = value;
                shrinkToFitSet = true;
            }
        }

        private bool MergeCells
        {
            get
            {
                return mergeCells;
            }
            set
            {
                mergeCells = value;
                mergeCellsSet = true;
            }
        }

        /// <summary>
        /// If value is valid
        /// </summary>
        /// <returns>
        ///   <c>true</c> if valid; otherwise, <c>false</c>.
        /// </returns>
        public bool ValidateValue()
        {
            // A null style skips the write-back but still reports success; the method always
            // returns true, so no input on this page is ever rejected.
            if (this.AlignmentStyleInfo != null)
            {
                if (horizontalAlignmentSet) this.AlignmentStyleInfo.HorizontalAlignment = horizontalAlignment;
                if (verticalAlignmentSet) this.AlignmentStyleInfo.VerticalAlignment = verticalAlignment;
                if (indentSet) this.AlignmentStyleInfo.TextIndent = indent;
                if (wrapTextSet) this.AlignmentStyleInfo.WordWrap = wrapText;
                if (shrinkToFitSet) this.AlignmentStyleInfo.ShrikToFit = shrinkToFit;
                if (mergeCellsSet) this.AlignmentStyleInfo.IsMergedCell = mergeCells;
            }
            return true;
        }

        #endregion IDesignerDialogControl Members

        #region Init

        private void Init()
        {
            InitResources();

            // Items are bound only when the combo box is still empty, so items already present are
            // left in place.
            if (hAlignComboBox.Items.Count == 0)
            {
                hAlignComboBox.DisplayMemberPath = "Value";
                hAlignComboBox.SelectedValuePath = "Key";
                hAlignComboBox.ItemsSource = cellHorizontalAlignments;
            }

            if (vAlignComboBox.Items.Count == 0)
            {
                vAlignComboBox.DisplayMemberPath = "Value";
                vAlignComboBox.SelectedValuePath = "Key";
                vAlignComboBox.ItemsSource = cellVerticalAlignments;
            }

            // Backing fields are loaded directly so the Set flags stay false after loading.
            this.horizontalAlignment = AlignmentStyleInfo.HorizontalAlignment;
            this.verticalAlignment = AlignmentStyleInfo.VerticalAlignment;
            this.indent = AlignmentStyleInfo.TextIndent;
            this.wrapText = AlignmentStyleInfo.WordWrap;
            this.shrinkToFit = AlignmentStyleInfo.ShrikToFit;
            this.mergeCells = AlignmentStyleInfo.IsMergedCell;

            // If the style's alignment is not one of the dictionary keys, the combo box selects
            // nothing and its SelectedIndex stays -1.
            hAlignComboBox.SelectedValue = AlignmentStyleInfo.HorizontalAlignment;
            vAlignComboBox.SelectedValue = AlignmentStyleInfo.VerticalAlignment;

            // Indent always shows a number, while the three check boxes below use null
            // (indeterminate) when the style reports the setting as not set, e.g. a style without
            // word wrap set shows a neither-checked-nor-unchecked wrap box.
            indentBox.Value = AlignmentStyleInfo.TextIndent;
            if (AlignmentStyleInfo.IsWordWrapSet())
                wrapCheckBox.IsChecked = AlignmentStyleInfo.WordWrap;
            else
                wrapCheckBox.IsChecked = null;

            if (AlignmentStyleInfo.IsMergedCellSet())
                mergedCheckBox.IsChecked = AlignmentStyleInfo.IsMergedCell;
            else
                mergedCheckBox.IsChecked = null;

            if (AlignmentStyleInfo.IsShrikToFitSet())
                shrikToFitCheckBox.IsChecked = AlignmentStyleInfo.ShrikToFit;
            else
                shrikToFitCheckBox.IsChecked = null;
        }


        private void hAlignComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex below zero means no selection, and the cast below would fail on a null
            // SelectedValue, so that case is ignored.
            if (hAlignComboBox.SelectedIndex >= 0)
            {
                CellHorizontalAlignment = (CellHorizontalAlignment)hAlignComboBox.SelectedValue;
            }
        }

        void indentBox_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Convert.ToInt32 rounds to the nearest integer with ties to even, e.g. 2.5 becomes 2
            // and 3.5 becomes 4.
            Indent = System.Convert.ToInt32(indentBox.Value);
        }

        private void vAlignComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vAlignComboBox.SelectedIndex >= 0)
            {
                CellVerticalAlignment = (CellVerticalAlignment)vAlignComboBox.SelectedValue;
            }
        }

        private void wrapCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // A click that leaves the box indeterminate records nothing, so an earlier choice and
            // its Set flag remain as they were.
            if (wrapCheckBox.IsChecked.HasValue)
            {
                this.WrapeText = wrapCheckBox.IsChecked.Value;
            }
        }

        void mergedCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (mergedCheckBox.IsChecked.HasValue)
            {
                // Only a definite checked or unchecked state is written back as the merge choice.
                this.MergeCells = mergedCheckBox.IsChecked.Value;
            }
        }

        void shrikToFitCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (shrikToFitCheckBox.IsChecked.HasValue)
            {
                // Same rule as the other check boxes: the indeterminate state leaves ShrinkToFit
                // untouched.
                this.ShrinkToFit = shrikToFitCheckBox.IsChecked.Value;
            }
        }

        #endregion Init
    }
}
