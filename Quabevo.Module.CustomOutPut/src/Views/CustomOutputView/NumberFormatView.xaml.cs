/*
 * Lets the user choose a number format for a FormatCellStyleInfo through category pages (General,
 * Number, Currency) with preset lists and a free-text custom format box. The constructor fills
 * every list and selects defaults. It then reverse-maps the style's existing format string onto
 * the category, decimal places, separator and symbol controls, and only after that attaches the
 * event handlers. Most handlers build a format string from the current selections and write it
 * into customFormat, whose TextChanged handler refreshes the preview and records _formatString.
 * ValidateValue later turns _formatString into a GeneralFormatter and stores it on the style, but
 * only if something changed.
 */
using System.Globalization;
using System.Linq;
using Quabevo.Module.CustomOutPut.Common;
using GrapeCity.Windows.SpreadSheet.Data;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Markup;
using NumberFormatType = Quabevo.Module.CustomOutPut.Views.CustomOutputView.NumberFormatView.NumberFormatType;
using GrapeCity.Windows.SpreadSheet.Design.Properties;
using DesignResources = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources;
using System.Reflection;
using Fluent;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
  /// <summary>
  /// Defines the <see cref="NumberFormatView"/> class.
  /// </summary>
  public partial class NumberFormatView : UserControl, IDesignerDialogControl
  {
    /// <summary>
    /// Sample value shown in the number and currency lists. GetNegativeNumber appends extra
    /// fractional digits to it so the preview shows the chosen decimal places.
    /// </summary>
    private const double Default_Negative_Number = -1234.0;
    /// <summary>
    /// Initial value of the decimal places spinner set in Init.
    /// </summary>
    private const double Default_Decimal_Place = 2.0;

    /// <summary>
    /// Built once in the static constructor with the same length and order as
    /// CustomFormatsTemplates. Entries below CustomFormats.Length in customListBox are built-ins;
    /// the delete handler only removes entries at or above that index.
    /// </summary>
    readonly internal static string[] CustomFormats = null;

    #region construction

    static NumberFormatView()
    {
      // In these templates "$1" marks where the currency symbol goes when it leads the number, and
      // "$2" where it goes when it follows the number.
      string[] formats =
      {
        "General",
        "0",
        "0.00",
        "#,##0",
        "#,##0.00",
        "#,##0;(#,##0)",
        "#,##0;[Red](#,##0)",
        "#,##0.00;(#,##0.00)",
        "#,##0.00;[Red](#,##0.00)",
        "$1#,##0$2;($1#,##0$2)",
        "$1#,##0$2;[Red]($1#,##0$2)",
        "$1#,##0.00$2;($1#,##0.00$2)",
        "$1#,##0.00$2;[Red]($1#,##0.00$2)",
        "0%",
        "0.00%",
        "0.00E+00",
        "##0.0E+0",
        "# ?/?",
        "# ??/??",
        "m/d/yyyy",
        "d-mmm-yy",
        "d-mmm",
        "mmm-yy",
        "h:mm AM/PM",
        "h:mm:ss AM/PM",
        "hh:mm",
        "hh:mm:ss",
        "m/d/yyyy hh:mm",
        "mm:ss",
        "mm:ss.0",
        "@",
        "[h]:mm:ss",
        "$1 #,##0$2;$1 (#,##0)$2;$1 \"-\"$2;@",
        " #,##0; (#,##0); \"-\";@",
        "$1 #,##0.00$2;$1 (#,##0.00)$2;$1 \"-\"??$2;@",
        " #,##0.00; (#,##0.00); \"-\"??;@",
        "hh:mm:ss",
        "00000",
        "# ???/???",
        "000-00-0000",
        "[$-4]dddd, mmmm dd, yyyy",
        "m/d;@",
        "[<=9999999]###-####;(###) ###-####",
        "# ?/8"
      };
      // Assigns the static readonly field declared near the end of the class; only the static
      // constructor may do this.
      CustomFormatsTemplates = formats;

      //Init FormatCellStyleInfo.CustomFormats field.
      CustomFormats = new string[CustomFormatsTemplates.Length];
      for (int i = 0; i < CustomFormatsTemplates.Length; i++)
      {
        var format = CustomFormatsTemplates[i];
        // Any template containing "$" has both placeholders resolved, one to the symbol and the
        // other to nothing. For example, "$1#,##0$2" becomes "€#,##0" with a leading "€", or
        // "#,##0 €" with a trailing one (a space is inserted before a trailing symbol).
        if (format.Contains("$"))
        {
          if (CurrencyHelper.IsCurrencyInFront)
          {
            CustomFormats[i] = format.Replace("$1", CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol).Replace("$2", "");
          }
          else
          {
            CustomFormats[i] = format.Replace("$1", "").Replace("$2", " " + CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol);
          }
        }
        else
        {
          CustomFormats[i] = format;
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NumberFormatView"/> class.
    /// </summary>
    /// <param name="style">The <see cref="FormatCellStyleInfo"/> object.</param>
    public NumberFormatView(FormatCellStyleInfo style)
    {
      // InitializeComponent must run first so the named XAML elements exist. NumberStyleInfo is
      // assigned before Init because Init and FillCustomListItems read its formatter.
      this.InitializeComponent();

      this.InitResource();
      this.NumberStyleInfo = style;
      this.Init();

      // Handlers are attached only after Init. The selections and text set during construction
      // therefore do not run them, do not mark the view dirty, and do not overwrite _formatString.
      this.formatTypeList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.formatTypeList_SelectionChanged);
      this.decimalPart.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.decimalPlace_ValueChanged);
      this.use1000Separator.Checked += new System.Windows.RoutedEventHandler(this.use1000Separator_Checked);
      this.use1000Separator.Unchecked += new System.Windows.RoutedEventHandler(this.use1000Separator_Unchecked);
      this.numberList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.numberList_SelectionChanged);
      this.currencyList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.currencyList_SelectionChanged);
      this.symbolList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.symbolList_SelectionChanged);
      this.dateList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.dateList_SelectionChanged);
      this.timeList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.timeList_SelectionChanged);
      this.fractionList.SelectionChanged += new SelectionChangedEventHandler(this.fractionList_SelectionChanged);
      this.specialList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.specialList_SelectionChanged);
      this.customListBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.customListBox_SelectionChanged);
      this.customFormat.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.customFormat_TextChanged);
      this.customDeleteButton.Click += new System.Windows.RoutedEventHandler(this.customDeleteButton_Click);
    }
    #endregion

    #region Properties

    /// <summary>
    /// 命令
    /// </summary>
    public ICommand Command { get; set; }

    /// <summary>
    /// 值
    /// </summary>
    public object Value { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="FormatCellStyleInfo"/> object.
    /// </summary>
    internal FormatCellStyleInfo NumberStyleInfo { get; set; }

    /// <summary>
    /// The value of the cell being formatted, or null when there is no style. It drives the sample
    /// preview and the trial format in ValidateValue.
    /// </summary>
    private Object CellValue
    {
      get
      {
        if (this.NumberStyleInfo != null)
        {
          return this.NumberStyleInfo.Value;
        }
        return null;
      }
    }

    /// <summary>
    /// Gets or sets the current format type.
    /// </summary>
    public NumberFormatType CurrentFormatType
    {
      // Falls back to General when the category list has no selection.
      get
      {
        if (this.formatTypeList.SelectedItem != null)
        {
          NumberFormatType type = (this.formatTypeList.SelectedItem as NumberFormatItem).NumberFormatType;
          return type;
        }
        return NumberFormatType.General; ;
      }

      // Setting SelectedValue works because FillNumberFormatTypeListItems sets SelectedValuePath
      // to the item's NumberFormatType property.
      set
      {
        this.formatTypeList.SelectedValue = value;
      }
    }

    #endregion

    #region Implementation of IDesignerDialogControl

    /// <summary>
    /// Validates the value.
    /// </summary>
    /// <returns>Returns true if validates successfully; otherwise false.</returns>
    public bool ValidateValue()
    {
      // If nothing changed since construction, the style's formatter is left untouched and
      // validation passes.
      if (!this._isDirty)
        return true;

      // With an empty _formatString the style is left unchanged and validation still passes.
      if (this.NumberStyleInfo != null && !String.IsNullOrEmpty(this._formatString))
      {
        try
        {
          // The trial Format on the current cell value makes a format string that cannot handle
          // this value fail here rather than later. On any exception the error dialog is shown,
          // false is returned, and the style keeps its old formatter.
          var formatter = new GeneralFormatter(this._formatString);
          if (CellValue != null)
          {
            formatter.Format(CellValue);
          }

          this.NumberStyleInfo.Formatter = formatter;
        }
        catch (Exception)
        {
          string message = DesignResources.NumberFormatView_Msg1;
          DesignerDialogHelper.ShowErrorDialog(message);
          return false;
        }
      }

      return true;
    }

    #endregion

    #region EventHandlers

    /// <summary>
    /// The category pages are switched first. The custom box is then rewritten from the new
    /// category's current list selection, which in turn refreshes the preview through
    /// customFormat_TextChanged.
    /// </summary>
    private void formatTypeList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      this._isDirty = true;
      NumberFormatType type = this.CurrentFormatType;
      this.RefreshElementsState(type);
      this.RefreshCustomItems(type);
    }

    /// <summary>
    /// Checking or unchecking the separator rebuilds the number list. Restoring the selection
    /// inside RefreshNumberListItems re-runs numberList_SelectionChanged, which writes the
    /// separator variant into the custom box.
    /// </summary>
    private void use1000Separator_Checked(object sender, RoutedEventArgs e)
    {
      this._isDirty = true;
      this.RefreshNumberListItems();
    }

    private void use1000Separator_Unchecked(object sender, RoutedEventArgs e)
    {
      this._isDirty = true;
      this.RefreshNumberListItems();
    }

    /// <summary>
    /// Both preview lists are rebuilt so their sample values carry the new number of digits. For
    /// General, format stays null and the custom box is left as is.
    /// </summary>
    private void decimalPlace_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      this._isDirty = true;
      this.RefreshNumberListItems();
      this.RefreshCurrencyListItems();

      string format = null;

      NumberFormatType type = this.CurrentFormatType;
      if (type == NumberFormatType.Number)
      {
        // A decimal value from the spinner is truncated to an int. Range 0 to 16 is set in Init.
        format = this.GetNumberFormat(this.numberList.SelectedIndex, (int)this.decimalPart.Value, this.use1000Separator.IsChecked.Value);
      }
      else if (type == NumberFormatType.Currency)
      {
        string symbol = this.GetSymbol(this.symbolList.SelectedIndex);
        format = CurrencyHelper.GetCurrencyFormat(this.currencyList.SelectedIndex, (int)this.decimalPart.Value, symbol);
      }

      if (!string.IsNullOrEmpty(format))
      {
        this.customFormat.Text = format;
        this.customListBox.SelectedIndex = this.GetCustomListBoxIndex(format);
      }
    }

    /// <summary>
    /// The currency previews are rebuilt with the new symbol. The custom box is updated only while
    /// the Currency page is active.
    /// </summary>
    private void symbolList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      this._isDirty = true;
      this.RefreshCurrencyListItems();

      string format = null;

      NumberFormatType type = this.CurrentFormatType;
      string symbol = this.GetSymbol(this.symbolList.SelectedIndex);
      if (type == NumberFormatType.Currency)
      {
        format = CurrencyHelper.GetCurrencyFormat(this.currencyList.SelectedIndex, (int)this.decimalPart.Value, symbol);
      }

      if (!string.IsNullOrEmpty(format))
      {
        this.customFormat.Text = format;
        this.customListBox.SelectedIndex = this.GetCustomListBoxIndex(format);
      }
    }

    /// <summary>
    /// Returns the symbolList entry at the index as a string, or null when the index is outside the
    /// list (for example -1 with no selection).
    /// </summary>
    private string GetSymbol(int symbolIndex)
    {
      if (symbolIndex >= 0 && symbolIndex < this.symbolList.Items.Count)
      {
        var symbol = this.symbolList.Items[symbolIndex] as string;
        if (symbol != null)
        {
          return symbol;
        }

        foreach (var iso in CurrencyHelper.ISOSymbols)
        {
          if (iso == symbol)
          {
            return iso;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Date, time, special and fraction lists map their selected index straight into the matching
    /// static table. This relies on each list being filled in the same order as its table.
    /// </summary>
    private void dateList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      this._isDirty = true;
      string format = this.GetDateFormat(this.dateList.SelectedIndex);
      this.customFormat.Text = format;
      this.customListBox.SelectedIndex = this.GetCustomListBoxIndex(format);
    }

    private void timeList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      this._isDirty = true;
      string format = this.GetTimeFormat(this.timeList.SelectedIndex);
      this.customFormat.Text = format;
      this.customListBox.SelectedIndex = this.GetCustomListBoxIndex(format);
    }

    private void specialList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      this._isDirty = true;
      string format = this.GetSpecialFormat(this.specialList.SelectedIndex);
      this.customFormat.Text = format;
      this.customListBox.SelectedIndex = this.GetCustomListBoxIndex(format);
    }

    private void numberList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      this._isDirty = true;
      var format = this.GetNumberFormat(this.numberList.SelectedIndex, (int)this.decimalPart.Value, this.use1000Separator.IsChecked.Value);
      this.customFormat.Text = format;
      this.customListBox.SelectedIndex = this.GetCustomListBoxIndex(format);
    }

    private void currencyList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      this._isDirty = true;
      var symbol = this.GetSymbol(this.symbolList.SelectedIndex);
      var format = CurrencyHelper.GetCurrencyFormat(this.currencyList.SelectedIndex, (int)this.decimalPart.Value, symbol);

      this.customFormat.Text = format;
      this.customListBox.SelectedIndex = this.GetCustomListBoxIndex(format);
    }

    /// <summary>
    /// SelectedIndex is -1 after a delete or when GetCustomListBoxIndex found no match; the guard
    /// keeps the cast below from running on a null item.
    /// </summary>
    private void customListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      this._isDirty = true;
      if (this.customListBox.SelectedIndex < 0)
        return;

      // Copies the chosen entry into the custom box; the TextChanged handler then applies it.
      String formatString = (this.customListBox.SelectedItem as System.Windows.Controls.ListBoxItem).Content as String;
      this.customFormat.Text = formatString;
    }

    /// <summary>
    /// Runs on every keystroke and on every programmatic Text assignment after construction.
    /// </summary>
    private void customFormat_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
      this._isDirty = true;
      String formatString = this.customFormat.Text;

      //refresh sample
      this.RefreshPreview(formatString);

      //apply formatastring
      if (string.IsNullOrEmpty(formatString))
        _formatString = "General";
      else
        this._formatString = formatString;

      //refresh delete button
      if (string.IsNullOrEmpty(formatString) || CustomFormats.Contains(formatString))
        customDeleteButton.IsEnabled = false;
      else
        customDeleteButton.IsEnabled = true;
    }

    /// <summary>
    /// Only entries at or beyond CustomFormats.Length are removed. They are also removed from the
    /// static AddedCustomFormatItems list, so later instances of this view no longer list them.
    /// With no selection (-1) nothing is removed. Clearing the box always runs, which resets
    /// _formatString to "General" via TextChanged.
    /// </summary>
    private void customDeleteButton_Click(object sender, RoutedEventArgs e)
    {
      this._isDirty = true;
      if (this.customListBox.SelectedIndex >= CustomFormats.Length)
      {
        string formatString = (this.customListBox.Items[this.customListBox.SelectedIndex] as ListBoxItem).Content as string;
        FormatCellStyleInfo.AddedCustomFormatItems.Remove(formatString);
        this.customListBox.Items.RemoveAt(this.customListBox.SelectedIndex);
      }
      this.customFormat.Clear();
    }

    private void fractionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this._isDirty = true;
      string format = this.GetFractionFormat(this.fractionList.SelectedIndex);
      this.customFormat.Text = format;
      this.customListBox.SelectedIndex = this.GetCustomListBoxIndex(format);
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Fills labels from the designer resources. The separator label embeds the current culture's
    /// group separator through string.Format.
    /// </summary>
    private void InitResource()
    {
      this.categoryLb.Content = DesignResources.NumberFormatView_Category;
      this.sampleBox.Header = DesignResources.FormatCellsDialog_Fill_Sample;
      this.generalShow.Text = DesignResources.NumberFormatView_generalShow;
      this.textBlockDecimalPlaces.Text = DesignResources.FormatCellsDialog_DecimalPlaces;
      this.use1000Separator.Content = string.Format(DesignResources.FormatCellsDialog_Use1000Separator, CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator);
      this.textBlockSymbol.Text = DesignResources.FormatCellsDialog_Symbol;
      this.negativeNumber.Text = DesignResources.FormatCellsDialog_NegativeNumbers;
      this.textBlockDateType.Text = DesignResources.FormatCellsDialog_Type;
      this.customDeleteButton.Content = DesignResources.FormatCellsDialog_Delete;
    }

    /// <summary>
    /// Order matters here. The symbol list is filled and its second entry selected before
    /// FillCurrencyListItems reads the symbol. The spinner is configured before the number and
    /// currency lists are built, because their previews use its value.
    /// </summary>
    private void Init()
    {
      this.FillNumberFormatTypeListItems();
      this.FillSymbolItems();
      this.symbolList.SelectedIndex = 1;

      this.decimalPart.Minimum = 0;
      this.decimalPart.Maximum = 16;
      this.decimalPart.Format = "0";
      this.decimalPart.Increment = 1;
      this.decimalPart.Value = NumberFormatView.Default_Decimal_Place;

      this.FillNumberListItems();
      this.FillCurrencyListItems();
      this.FillDateListItems();
      this.FillTimeListItems();
      this.FillFractionListItems();
      this.FillSpecialListItems();
      this.FillCustomListItems();

      this.numberList.SelectedIndex = 0;
      this.currencyList.SelectedIndex = 0;
      this.timeList.SelectedIndex = 0;
      this.dateList.SelectedIndex = 0;
      this.customListBox.SelectedIndex = 0;
      this.specialList.SelectedIndex = 0;
      this.fractionList.SelectedIndex = 0;

      // When the style has a formatter, its string becomes the starting format. Otherwise
      // _formatString stays null and InitFormatTypeView treats it as General.
      if (this.NumberStyleInfo != null && this.NumberStyleInfo.IsFormatterSet() && this.NumberStyleInfo.Formatter != null)
      {
        this._formatString = NumberStyleInfo.Formatter.FormatString;
      }

      this.InitFormatTypeView(this._formatString);

      //convert inner set action to user action
      this._isDirty = false;
    }

    /// <summary>
    /// Reverse-maps a format string onto the page controls. It first strips decimal places, then
    /// tries Number, then strips the symbol and tries Currency. A string matching neither leaves
    /// the category list at whatever selection it already had and only fills the custom box.
    /// </summary>
    private void InitFormatTypeView(string formatString)
    {
      int decimalPlaces = 0;
      string symbol = null;

      //get decimalPlaces and formatStringWithoutDecimalPlace
      String formatStringWithoutDecimalPlace = this.RemoveDecimalPart(formatString, out decimalPlaces);

      //get symbol and formatStringWithoutSymbol
      String formatStringWithoutSymbol = this.RemoveSymbol(formatStringWithoutDecimalPlace, out symbol);

      if (string.IsNullOrEmpty(formatString) || formatString == "General")
      {
        this.formatTypeList.SelectedValue = NumberFormatType.General;
      }
      else if (NumberFormats.Contains(formatStringWithoutDecimalPlace))
      {
        int index = NumberFormats.ToList().IndexOf(formatStringWithoutDecimalPlace);
        // The second half of NumberFormats holds the separator variants. For example,
        // "#,##0_);[Red](#,##0)" is index 7, which is at least 4, so the separator box is checked
        // and the number list selects 7 % 4 = 3.
        if (index >= NumberFormats.Length / 2)
          this.use1000Separator.IsChecked = true;
        this.decimalPart.Value = decimalPlaces;
        // The list is rebuilt because the separator and decimal settings just changed, and its
        // previews must match them.
        this.numberList.Items.Clear();
        this.FillNumberListItems();
        this.numberList.SelectedIndex = index % (NumberFormats.Length / 2);

        this.formatTypeList.SelectedValue = NumberFormatType.Number;
      }
      else if (CurrencyHelper.CurrencyFormats.Contains(formatStringWithoutSymbol))
      {
        this.decimalPart.Value = decimalPlaces;
        this.symbolList.SelectedIndex = this.GetSymbolIndex(symbol);
        this.currencyList.Items.Clear();
        this.FillCurrencyListItems();
        this.currencyList.SelectedIndex = CurrencyHelper.CurrencyFormats.ToList().IndexOf(formatStringWithoutSymbol);

        this.formatTypeList.SelectedValue = NumberFormatType.Currency;
      }

      // -1 when the string is not in the custom list, which leaves that list without a selection.
      int customIndex = this.GetCustomListBoxIndex(formatString);
      //check DeleteButton state.
      if (customIndex >= CurrencyHelper.CurrencyFormats.Length)
        this.customDeleteButton.IsEnabled = true;
      else
        customDeleteButton.IsEnabled = false;

      this.customListBox.SelectedIndex = customIndex;

      // During construction TextChanged is not attached yet, so the preview and the element
      // visibility are refreshed explicitly below.
      this.customFormat.Text = formatString;

      this.RefreshPreview(formatString);

      this.RefreshElementsState(this.CurrentFormatType);
    }

    /// <summary>
    /// Adds one preview entry per base format (the first half of NumberFormats); the separator
    /// checkbox decides which half GetNumberFormat reads. Entries whose format contains "Red" are
    /// drawn in red. With 2 decimals the sample is -1234.10 and index 1 gives the format
    /// "0.00;[Red]0.00".
    /// </summary>
    private void FillNumberListItems()
    {
      double number = this.GetNegativeNumber((int)this.decimalPart.Value);
      int half = NumberFormats.Length / 2;
      for (int i = 0; i < half; i++)
      {
        string format = this.GetNumberFormat(i, (int)this.decimalPart.Value, this.use1000Separator.IsChecked.Value);
        var item = new System.Windows.Controls.ListBoxItem()
        {
          Content = new GeneralFormatter(format).Format(number)
        };
        if (!string.IsNullOrEmpty(format) && format.Contains("Red"))
        {
          item.Foreground = new SolidColorBrush(Colors.Red);
        }
        this.numberList.Items.Add(item);
      }
    }

    /// <summary>
    /// Any exception ends the fill silently and leaves the entries added so far.
    /// </summary>
    private void FillCurrencyListItems()
    {
      try
      {
        double number = this.GetNegativeNumber((int)this.decimalPart.Value);
        string format = "";
        int length = CurrencyHelper.CurrencyFormats.Length;
        var symbol = this.GetSymbol(this.symbolList.SelectedIndex);
        for (int i = 0; i < length; i++)
        {
          format = CurrencyHelper.GetCurrencyFormat(i, (int)this.decimalPart.Value, symbol);
          var item = new System.Windows.Controls.ListBoxItem()
          {
            Content = new GeneralFormatter(format).Format(number)
          };
          if (format.Contains("Red"))
          {
            item.Foreground = new SolidColorBrush(Colors.Red);
          }
          this.currencyList.Items.Add(item);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Time and date previews all format the fixed Default_DateTime, so the entries differ only by
    /// format.
    /// </summary>
    private void FillTimeListItems()
    {
      int length = TimeFormats.Length;
      for (int i = 0; i < length; i++)
      {
        string format = this.GetTimeFormat(i);
        var item = new System.Windows.Controls.ListBoxItem()
        {
          Content = new GeneralFormatter(format).Format(this.Default_DateTime)
        };
        this.timeList.Items.Add(item);
      }
    }

    private void FillDateListItems()
    {
      int length = DateFormats.Length;
      for (int i = 0; i < length; i++)
      {
        string format = this.GetDateFormat(i);
        var item = new System.Windows.Controls.ListBoxItem()
        {
          Content = new GeneralFormatter(format).Format(this.Default_DateTime)
        };
        this.dateList.Items.Add(item);
      }
    }

    /// <summary>
    /// One entry per enum value in declaration order. DisplayMemberPath shows Text, while
    /// SelectedValuePath makes SelectedValue the enum value.
    /// </summary>
    private void FillNumberFormatTypeListItems()
    {
      foreach (NumberFormatType item in Enum.GetValues(typeof(NumberFormatType)))
      {
        formatTypeList.Items.Add(
             new NumberFormatItem(item, GetNumberFormatTypeText(item)));
      }

      formatTypeList.DisplayMemberPath = "Text";
      formatTypeList.SelectedValuePath = "NumberFormatType";
    }

    /// <summary>
    /// Any value without its own case gets the General text.
    /// </summary>
    private string GetNumberFormatTypeText(NumberFormatType type)
    {
      switch (type)
      {
        case NumberFormatType.General:
          return DesignResources.NumberFormatter_General;
        case NumberFormatType.Number:
          return DesignResources.NumberFormatter_Number;
        case NumberFormatType.Currency:
          return DesignResources.NumberFormatterCurrency;
      }

      return DesignResources.NumberFormatter_General;
    }

    /// <summary>
    /// Fills the list in three blocks: built-in formats, then the formats in the static
    /// AddedCustomFormatItems list, then the style's own format if it is in neither. That last
    /// format is also added to the static list, so later instances show it too.
    /// </summary>
    private void FillCustomListItems()
    {
      int length = CustomFormats.Length;
      for (int i = 0; i < length; i++)
      {
        this.customListBox.Items.Add(new System.Windows.Controls.ListBoxItem()
        {
          Content = CustomFormats[i]
        });
      }

      //check CustomFormat belongs customlistbox.
      List<String> AddedList = FormatCellStyleInfo.AddedCustomFormatItems;
      if (AddedList.Count > 0)
      {
        foreach (string formatItem in AddedList)
        {
          this.customListBox.Items.Add(new System.Windows.Controls.ListBoxItem()
          {
            Content = formatItem
          });
        }
      }

      //add customFormat to list for customFormat viewMode.
      if (this.NumberStyleInfo != null && this.NumberStyleInfo.Formatter != null)
      {
        var cf = NumberStyleInfo.Formatter.FormatString;
        if (!CustomFormats.Contains(cf) && !AddedList.Contains(cf))
        {
          AddedList.Add(cf);
          this.customListBox.Items.Add(new System.Windows.Controls.ListBoxItem()
          {
            Content = cf
          });
        }
      }
    }

    /// <summary>
    /// Display labels for the special and fraction lists; their order must match SpecialFormats and
    /// FractionFormats.
    /// </summary>
    private void FillSpecialListItems()
    {
      string[] items = SpecialItems;
      foreach (string item in items)
      {
        this.specialList.Items.Add(new System.Windows.Controls.ListBoxItem()
        {
          Content = item
        });
      }
    }

    private void FillFractionListItems()
    {
      string[] items = FractionItems;
      foreach (string item in items)
      {
        this.fractionList.Items.Add(new System.Windows.Controls.ListBoxItem()
        {
          Content = item
        });
      }
    }

    /// <summary>
    /// Lists column 0 of CurrencyHelper.Symbols first, then the ISO symbols. GetSymbolIndex relies
    /// on this order by offsetting ISO positions by the row count.
    /// </summary>
    private void FillSymbolItems()
    {
      int length = CurrencyHelper.Symbols.GetLength(0);
      for (int i = 0; i < length; i++)
      {
        this.symbolList.Items.Add(CurrencyHelper.Symbols[i, 0]);
      }
      foreach (var item in CurrencyHelper.ISOSymbols)
      {
        this.symbolList.Items.Add(item);
      }
    }
    #endregion

    #region Refresh

    /// <summary>
    /// Setting Text here runs customFormat_TextChanged, which updates the preview and
    /// _formatString.
    /// </summary>
    private void RefreshCustomItems(NumberFormatType type)
    {
      string format;
      switch (type)
      {
        case NumberFormatType.General:
          this.customFormat.Text = "General";
          this.customListBox.SelectedIndex = this.GetCustomListBoxIndex("General");
          break;
        case NumberFormatType.Number:
          format = this.GetNumberFormat(this.numberList.SelectedIndex, (int)this.decimalPart.Value, this.use1000Separator.IsChecked.Value);
          this.customFormat.Text = format;
          this.customListBox.SelectedIndex = this.GetCustomListBoxIndex(format);
          break;
        case NumberFormatType.Currency:
          var symbol = this.GetSymbol(this.symbolList.SelectedIndex);
          format = CurrencyHelper.GetCurrencyFormat(this.currencyList.SelectedIndex, (int)this.decimalPart.Value, symbol);
          this.customFormat.Text = format;
          this.customListBox.SelectedIndex = this.GetCustomListBoxIndex(format);
          break;
      }
    }

    /// <summary>
    /// Shows the panel for the category. Number shows the separator option and number list;
    /// Currency hides the separator and shows the symbol picker and currency list instead.
    /// </summary>
    private void RefreshElementsState(NumberFormatType type)
    {
      switch (type)
      {
        case NumberFormatType.General:
          this.generalShow.Text = DesignResources.NumberFormatView_generalShow;
          this.generalShow.Visibility = System.Windows.Visibility.Visible;
          this.customShow.Visibility = System.Windows.Visibility.Collapsed;
          this.dateShow.Visibility = System.Windows.Visibility.Collapsed;
          this.numberShow.Visibility = System.Windows.Visibility.Collapsed;
          this.symbol.Visibility = System.Windows.Visibility.Collapsed;
          this.DescriptionTextBlock.Text = string.Empty;
          break;
        case NumberFormatType.Number:
          this.generalShow.Visibility = System.Windows.Visibility.Collapsed;
          this.dateShow.Visibility = System.Windows.Visibility.Collapsed;
          this.numberShow.Visibility = System.Windows.Visibility.Visible;
          this.symbol.Visibility = System.Windows.Visibility.Collapsed;
          this.decimalPlace.Visibility = System.Windows.Visibility.Visible;
          this.separator.Visibility = System.Windows.Visibility.Visible;
          this.negativeNumber.Visibility = System.Windows.Visibility.Visible;
          this.numberList.Visibility = System.Windows.Visibility.Visible;
          this.currencyList.Visibility = System.Windows.Visibility.Collapsed;
          this.customShow.Visibility = System.Windows.Visibility.Collapsed;
          this.DescriptionTextBlock.Text = DesignResources.FormatCellsDialog_Number_NumberDescription;
          break;
        case NumberFormatType.Currency:
          this.generalShow.Visibility = System.Windows.Visibility.Collapsed;
          this.dateShow.Visibility = System.Windows.Visibility.Collapsed;
          this.numberShow.Visibility = System.Windows.Visibility.Visible;
          this.decimalPlace.Visibility = System.Windows.Visibility.Visible;
          this.separator.Visibility = System.Windows.Visibility.Collapsed;
          this.symbol.Visibility = System.Windows.Visibility.Visible;
          this.negativeNumber.Visibility = System.Windows.Visibility.Visible;
          this.numberList.Visibility = System.Windows.Visibility.Collapsed;
          this.currencyList.Visibility = System.Windows.Visibility.Visible;
          this.customShow.Visibility = System.Windows.Visibility.Collapsed;
          this.DescriptionTextBlock.Text = DesignResources.FormatCellsDialog_Number_CurrencyDescription;
          break;
      }
    }

    /// <summary>
    /// Empty format shows the raw value, and a null value shows nothing. A formatter exception is
    /// swallowed and leaves the previous sample text in place.
    /// </summary>
    private void RefreshPreview(string formatString)
    {
      if (string.IsNullOrEmpty(formatString))
      {
        this.sampleTextBlock.Text = CellValue == null ? "" : CellValue.ToString();
        return;
      }

      if (CellValue == null)
      {
        this.sampleTextBlock.Text = "";
        return;
      }

      try
      {
        this.sampleTextBlock.Text = new GeneralFormatter(formatString).Format(CellValue);
      }
      catch { }
      return;
    }

    /// <summary>
    /// The handler is detached while the list is cleared, so the transient selection loss does not
    /// rewrite the custom box. It is reattached before the old index is restored, so restoring it
    /// does fire numberList_SelectionChanged with the new previews' format.
    /// </summary>
    private void RefreshNumberListItems()
    {
      this.numberList.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(this.numberList_SelectionChanged);

      int index = this.numberList.SelectedIndex;
      this.numberList.Items.Clear();
      this.FillNumberListItems();
      this.numberList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.numberList_SelectionChanged);
      this.numberList.SelectedIndex = index;
    }

    /// <summary>
    /// Same pattern as RefreshNumberListItems for the currency list and its handler.
    /// </summary>
    private void RefreshCurrencyListItems()
    {
      this.currencyList.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(this.currencyList_SelectionChanged);

      int index = this.currencyList.SelectedIndex;
      this.currencyList.Items.Clear();
      this.FillCurrencyListItems();
      this.currencyList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.currencyList_SelectionChanged);
      this.currencyList.SelectedIndex = index;
    }

    #endregion

    #region Find Item

    /// <summary>
    /// Exact string match against each entry's content; returns -1 when no entry matches or the
    /// list is empty.
    /// </summary>
    private int GetCustomListBoxIndex(string formatString)
    {
      if (this.customListBox.HasItems)
      {
        int length = this.customListBox.Items.Count;
        for (int i = 0; i < length; i++)
        {
          if ((this.customListBox.Items[i] as System.Windows.Controls.ListBoxItem).Content as String == formatString)
          {
            return i;
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// listIndex must lie in 0 to 3, since the separator variant reads listIndex + 4. Every "0" is
    /// widened with the decimals. For example, index 2, 3 decimals and the separator give
    /// "#,##0_);(#,##0)", which becomes "#,##0.000_);(#,##0.000)".
    /// </summary>
    private string GetNumberFormat(int listIndex, int decimalPlace, bool use1000Separator)
    {
      int half = NumberFormats.Length / 2;

      string result = NumberFormats[listIndex];

      if (use1000Separator)
      {
        result = NumberFormats[listIndex + half];
      }

      if (decimalPlace > 0)
      {
        string dec = new string('0', decimalPlace);
        result = result.Replace("0", "0." + dec);
      }

      return result;
    }

    private string GetDateFormat(int listIndex)
    {
      return DateFormats[listIndex];
    }

    private string GetTimeFormat(int listIndex)
    {
      return TimeFormats[listIndex];
    }

    /// <summary>
    /// Same widening on "0%": 2 decimals give "0.00%".
    /// </summary>
    private string GetPercentageFormat(int decimalPlace)
    {
      string result = PercentageFormats[0];

      if (decimalPlace > 0)
      {
        string dec = new string('0', decimalPlace);
        result = result.Replace("0", "0." + dec);
      }
      return result;
    }

    private string GetFractionFormat(int listIndex)
    {
      return FractionFormats[listIndex];
    }

    private string GetScientificFormat(int decimalPlace)
    {
      string result = ScientificFormats[0];

      if (decimalPlace > 0)
      {
        string dec = new string('0', decimalPlace);
        result = "0." + dec + result.Substring(1);
      }
      return result;
    }

    /// <summary>
    /// The single text format "@".
    /// </summary>
    private string GetTextFormat()
    {
      return TextFormats[0];
    }

    private string GetSpecialFormat(int listIndex)
    {
      return SpecialFormats[listIndex];
    }

    private string GetCustomFormat(int listIndex)
    {
      if (listIndex < 0 || listIndex >= this.currencyList.Items.Count)
      {
        return "";
      }
      return (this.customListBox.Items[listIndex] as System.Windows.Controls.ListBoxItem).Content as String;
    }

    /// <summary>
    /// Appends digits 2,1,0 style to the fraction, highest first. For 3 decimals the builder holds
    /// "210", gets the culture's separator prefixed ("0.210"), and the result is -1234.0 - 0.210 =
    /// -1234.21. The culture's separator is used because double.Parse reads the current culture.
    /// </summary>
    private double GetNegativeNumber(int decimalPlace)
    {
      double result = NumberFormatView.Default_Negative_Number;
      if (decimalPlace > 0)
      {
        var stringBuilder = new StringBuilder();
        for (int i = 0; i < decimalPlace; i++)
        {
          stringBuilder.Insert(0, i % 10);
        }
        stringBuilder.Insert(0, "0" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        result -= double.Parse(stringBuilder.ToString());
      }

      return result;
    }

    /// <summary>
    /// Matches column 1 of CurrencyHelper.Symbols first, then the ISO list offset by the row count,
    /// mirroring FillSymbolItems. Returns -1 when nothing matches.
    /// </summary>
    private int GetSymbolIndex(string symbol)
    {
      var index = -1;
      var count = CurrencyHelper.Symbols.GetLength(0);
      for (int i = 0; i < count; i++)
      {
        if (symbol == CurrencyHelper.Symbols[i, 1])
        {
          index = i;
          break;
        }
      }

      if (index == -1)
      {
        var iso = CurrencyHelper.ISOSymbols.ToList().IndexOf(symbol);
        if (iso != -1)
          index = count + iso;
      }

      return index;
    }

    #endregion

    #region Remove

    /// <summary>
    /// Each pass shortens every "0.0" in all sections at once and counts one place. For
    /// "#,##0.00_);[Red](#,##0.00)" two passes leave "#,##0._);[Red](#,##0.)", so decimalPlaces is
    /// 2. The final Replace drops the dangling point, giving "#,##0_);[Red](#,##0)". Empty or null
    /// input returns unchanged with 0.
    /// </summary>
    private string RemoveDecimalPart(string formatString, out int decimalPlaces)
    {
      decimalPlaces = 0;
      var formatStringWithoutDecimalPlace = formatString;

      if (!string.IsNullOrEmpty(formatString))
      {
        while ((formatStringWithoutDecimalPlace.IndexOf("0.0") != -1))
        {
          formatStringWithoutDecimalPlace = formatStringWithoutDecimalPlace.Replace("0.0", "0.");
          decimalPlaces++;
        }
        formatStringWithoutDecimalPlace = formatStringWithoutDecimalPlace.Replace("0.", "0");
      }

      return formatStringWithoutDecimalPlace;
    }

    /// <summary>
    /// Recognizes four shapes: a leading "$" (symbol "" and every "$" removed), a "[$X]" prefix
    /// (symbol X, bracket removed), an "_($*" prefix (symbol "$"), and an "_-[$X]*" prefix (symbol
    /// X, rewritten into the "_(*" and "_);" form). For example, "[$€]#,##0" yields symbol "€" and
    /// "#,##0". Anything else returns unchanged with a null symbol.
    /// </summary>
    private string RemoveSymbol(string formatString, out string symbol)
    {
      var formatStringWithoutSymbol = formatString;
      symbol = null;

      if (!string.IsNullOrEmpty(formatString))
      {
        if (formatString.StartsWith("$"))
        {
          symbol = "";
          formatStringWithoutSymbol = formatString.Replace("$", "");
        }
        else if (formatString.StartsWith("[$") && formatString.IndexOf("]") != -1)
        {
          symbol = formatString.Substring(2, formatString.IndexOf("]") - 2);

          formatStringWithoutSymbol = formatString.Replace("[$" + symbol + "]", "");
        }
        else if (formatString.StartsWith("_") && formatString.IndexOf("$") != -1)
        {
          if (formatString.StartsWith("_($*"))
          {
            symbol = "$";
            formatStringWithoutSymbol = formatString.Replace("_($*", "_(*");
          }
          else if (formatString.StartsWith("_-[$") && formatString.IndexOf("]") != -1)
          {
            symbol = formatString.Substring(4, formatString.IndexOf("]") - 4);
            formatStringWithoutSymbol = formatString.Replace("_-[$" + symbol + "]*", "_(*");
            formatStringWithoutSymbol = formatStringWithoutSymbol.Replace("_-;", "_);");
          }
        }
      }
      return formatStringWithoutSymbol;
    }

    #endregion

    #region Initialize Default DateTime

    /// <summary>
    /// Fixed moment formatted by every date and time preview entry.
    /// </summary>
    private DateTime Default_DateTime = new DateTime(2001, 3, 14, 13, 30, 0);
    #endregion

    /// <summary>
    /// The format string ValidateValue applies. It is set from the style's formatter in Init and
    /// from the custom box in customFormat_TextChanged.
    /// </summary>
    private string _formatString;

    /// <summary>
    /// Set by every user-facing handler and reset at the end of Init; ValidateValue skips all work
    /// while it is false.
    /// </summary>
    private bool _isDirty = false;

    #region NumberFormatType
    /// <summary>
    /// Declaration order is the order of the category list, and unselected defaults to General.
    /// </summary>
    public enum NumberFormatType
    {
      General,
      Number,
      Currency
    }

    /// <summary>
    /// Category list entry; Text is what the list displays, and NumberFormatType is its selected
    /// value.
    /// </summary>
    private class NumberFormatItem
    {
      public NumberFormatItem(NumberFormatType type, string text)
      {
        this.NumberFormatType = type;
        this.Text = text;
      }

      public NumberFormatType NumberFormatType { get; set; }

      public string Text { get; set; }
    }
    #endregion


    /// <summary>
    /// 自定义格式
    /// </summary>
    internal readonly static string[] CustomFormatsTemplates;
    /// <summary>
    /// First four entries are the base shapes, and the last four are the same shapes with the group
    /// separator in matching order. GetNumberFormat and InitFormatTypeView depend on this half
    /// split.
    /// </summary>
    private static readonly string[] NumberFormats =
   {
    "0",
    "0;[Red]0",
    "0_);(0)",
    "0_);[Red](0)",
    "#,##0",
    "#,##0;[Red]#,##0",
    "#,##0_);(#,##0)",
    "#,##0_);[Red](#,##0)",
  };

    /// <summary>
    /// Index order must match the entries FillDateListItems adds, since dateList selections index
    /// straight into this table.
    /// </summary>
    private static readonly string[] DateFormats =
  {
    "m/d/yyyy",
    "[$-F800]dddd, mmmm dd, yyyy",
    "m/d;@",
    "m/d/yy;@",
    "mm/dd/yy;@",
    "[$-409]d-mmm;@",
    "[$-409]d-mmm-yy;@",
    "[$-409]dd-mmm-yy;@",
    "[$-409]mmm-yy;@",
    "[$-409]mmmm-yy;@",
    "[$-409]mmmm d, yyyy;@",
    "[$-409]m/d/yy h:mm AM/PM;@",
    "m/d/yy h:mm;@",
    "[$-409]mmmmm;@",
    "[$-409]mmmmm-yy;@",
    "m/d/yyyy;@",
    "[$-409]d-mmm-yyyy;@"
  };

    /// <summary>
    /// Index order must match the entries FillTimeListItems adds.
    /// </summary>
    private static readonly string[] TimeFormats =
  {
    "[$-F400]h:mm:ss AM/PM",
    "h:mm;@",
    "[$-409]h:mm AM/PM;@",
    "h:mm:ss;@",
    "[$-409]h:mm:ss AM/PM;@",
    "mm:ss.0;@",
    "[h]:mm:ss;@",
    "[$-409]m/d/yy h:mm AM/PM;@",
    "m/d/yy h:mm;@"
  };

    private static readonly string[] PercentageFormats =
  {
    "0%"
  };

    /// <summary>
    /// Parallel to FractionItems: the label at each index describes the format at the same index.
    /// </summary>
    private static readonly string[] FractionFormats =
  {
    "# ?/?",
    "# ??/??",
    "# ???/???",
    "# ?/2",
    "# ?/4",
    "# ?/8",
    "# ??/16",
    "# ?/10",
    "# ??/100"
  };

    private static readonly string[] ScientificFormats =
  {
    "0.E+00"
  };

    private static readonly string[] TextFormats =
  {
    "@"
  };

    /// <summary>
    /// Parallel to SpecialItems, four entries each in the same order.
    /// </summary>
    private static readonly string[] SpecialFormats =
  {
    "00000",
    "00000-0000",
    "[<=9999999]###-####;(###) ###-####",
    "000-00-0000"
  };

    private static readonly string[] FractionItems =
  {
    "Up to one digit (1/4)",
    "Up to two digits (21/25)",
    "Up to three digits (312/943)",
    "As halves (1/2)",
    "As quarters (2/4)",
    "As eighths (4/8)",
    "As sixteenths (8/16)",
    "As tenths (3/10)",
    "As hundredths (30/100)"
  };

    private static readonly string[] SpecialItems =
  {
    "Zip Code",
    "Zip Code + 4",
    "Phone Number",
    "Social Security Number"
  };
  }
}
