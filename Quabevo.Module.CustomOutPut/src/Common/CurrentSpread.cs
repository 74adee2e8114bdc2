/*
 * Keeps a bindable view of a GcSpreadSheet's state. It subscribes to the spread's active-sheet and
 * sheet-collection events and to each worksheet's PropertyChanged, mirrors sheet names into a
 * notify collection, and raises PropertyChanged for "SheetNames", "ActiveSheetIndex" and the
 * undo/redo description properties so bound UI can refresh. It also tracks hidden sheets, lazily
 * builds a fixed list of page-margin presets, and holds undo/redo item lists whose first entry
 * feeds the descriptions. The rest of the file holds plain setting classes for margins and
 * orientation, plus WPF value converters that turn a font name into a FontFamily and a ThemeColor
 * into an array of ten or twelve colors.
 */
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.Design.Properties;
using GrapeCity.Windows.SpreadSheet.Design.Services;
using GrapeCity.Windows.SpreadSheet.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;

namespace Quabevo.Module.CustomOutPut.Common
{
    #region CurrentSpread
    /// <summary>
    /// The EditorNode that describe the spread control.
    /// </summary>
    public class CurrentSpread : ContextItem, INotifyPropertyChanged
    {
        private const string DEFAULT_ERROR_TITLE = "GcSpreadSheet";
        private const string DEFAULT_ERROR_MESSAGE_INFO = "输入值非法。其他用户已经限定了可以输入该单元格的数值。";
        private const string DEFAULT_ERROR_MESSAGE_STOP = "输入值非法。其他用户已经限定了可以输入该单元格的数值。";
        private const string DEFAULT_ERROR_MESSAGE_WARNING = "输入值非法。其他用户已经限定了可以输入该单元格的数值。是否继续？";
        /// <summary>
        /// Hidden worksheets tracked by reference. The constructor seeds this list and
        /// AddHiddenSheets/RemoveHiddenSheets maintain it without duplicates, while the
        /// HiddenSheets getter prunes entries that are no longer in the spread.
        /// </summary>
        private readonly List<Worksheet> _hiddenSheets = new List<Worksheet>();
        /// <summary>
        /// Mirror of the sheet names in sheet order. SheetNames fills it lazily and
        /// Sheets_CollectionChanged resyncs it in place, so bindings keep the same collection
        /// instance.
        /// </summary>
        private readonly NotifyCollection<string> _sheetNames = new NotifyCollection<string>();
        private readonly GcSpreadSheet _spread = null;
        /// <summary>
        /// The sheet collection seen on the last collection change, remembered so its per-sheet
        /// handlers can be detached before attaching to the current collection. It starts null, so
        /// the first collection change detaches nothing.
        /// </summary>
        private WorksheetCollection _sheets = null;
        /// <summary>
        /// Cache for PageMarginSettings, built on the first read.
        /// </summary>
        private ObservableCollection<PageMarginSetting> _result = null;
        private ObservableCollection<UndoRedoItem> undoListItems = new ObservableCollection<UndoRedoItem>();
        private ObservableCollection<UndoRedoItem> redoListItems = new ObservableCollection<UndoRedoItem>();

        /// <summary>
        /// These initial values match what UpdateUndoDescription and UpdateRedoDescription set when
        /// their lists are empty.
        /// </summary>
        private string _undodescription = "CannotUndo";
        private string _redodescription = "CannotRedo";
        #region Constructors

        public CurrentSpread()
            : this(null)
        {

        }

        /// <summary>
        /// Events are wired and hidden sheets recorded only when spread is non-null. With null,
        /// ActiveSheetIndex returns -1 and SheetNames stays empty.
        /// </summary>
        public CurrentSpread(GcSpreadSheet spread)
        {
            _spread = spread;
            if (_spread != null)
            {
                _spread.ActiveSheetChanged += _spread_ActiveSheetChanged;
                _spread.Sheets.CollectionChanged += Sheets_CollectionChanged;
                if (_spread.Sheets != null)
                {
                    foreach (Worksheet sheet in _spread.Sheets)
                    {
                        // Each worksheet's PropertyChanged is watched so that a rename updates the
                        // name mirror.
                        sheet.PropertyChanged += OnSheetPropertyChanged;
                    }
                }
                // Every sheet whose Visible is false at construction is recorded as hidden. Later
                // visibility changes reach the list only through
                // AddHiddenSheets/RemoveHiddenSheets.
                for (int i = 0; i < spread.SheetCount; i++)
                    if (!spread.Sheets[i].Visible) AddHiddenSheets(spread.Sheets[i]);
            }
        }

        /// <summary>
        /// Resyncs after sheets are added, removed or replaced. It detaches from the previously
        /// remembered sheets, attaches to the current ones, then rewrites the name mirror.
        /// </summary>
        private void Sheets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_sheets != null)
            {
                foreach (Worksheet sheet in _sheets)
                {
                    sheet.PropertyChanged -= OnSheetPropertyChanged;
                }
            }
            if (_spread != null)
                _sheets = _spread.Sheets;
            else
                _sheets = null;
            if (_sheets != null)
            {
                foreach (Worksheet sheet in _sheets)
                {
                    sheet.PropertyChanged += OnSheetPropertyChanged;
                }
            }
            // Names are updated in place rather than cleared and refilled, so bound views see
            // replacements, appends and trailing removals. Example: mirror ["A","B","C"] and
            // sheets now ["A","C"]: index 0 stays "A", index 1 becomes "C", and the trailing entry
            // at index 2 is removed.
            if (_sheets != null)
            {
                int i = 0;
                for (; (i < _sheetNames.Count && i < _sheets.Count); i++)
                {
                    _sheetNames[i] = _sheets[i].Name;
                }
                if (_sheetNames.Count < _sheets.Count)
                {
                    i = _sheetNames.Count;
                    for (; i < _sheets.Count; i++)
                    {
                        _sheetNames.Add(_sheets[i].Name);
                    }
                }
                else
                {
                    while (_sheetNames.Count > _sheets.Count)
                        _sheetNames.RemoveAt(_sheetNames.Count - 1);
                }
            }
            else
                _sheetNames.Clear();
            // Both notifications fire because adding or removing sheets can shift the active index
            // as well as the names.
            OnPropertyChanged("SheetNames");
            OnPropertyChanged("ActiveSheetIndex");
        }

        /// <summary>
        /// Reacts only to "Name" changes. With an empty mirror it loads every name. Otherwise it
        /// overwrites only the entry at the active index with the active sheet's name, whichever
        /// sheet raised the event.
        /// </summary>
        void OnSheetPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                if (_sheetNames.Count == 0)
                {
                    foreach (Worksheet sheet in _spread.Sheets)
                    {
                        _sheetNames.Add(sheet.Name);
                    }
                }
                else if (this.ActiveSheetIndex < _sheetNames.Count)
                {
                    _sheetNames[this.ActiveSheetIndex] = _spread.ActiveSheet.Name;
                }
                // Raised so that controls bound to the active index select it again after its name
                // entry is replaced.
                OnPropertyChanged("ActiveSheetIndex");
            }
        }

        /// <summary>
        /// Forwards the spread's active-sheet switch as a change of ActiveSheetIndex.
        /// </summary>
        void _spread_ActiveSheetChanged(object sender, EventArgs e)
        {

            OnPropertyChanged("ActiveSheetIndex");
        }

        #endregion

        #region Properties
        /// <summary>
        /// Returns the data type of this item.
        /// </summary>
        public override Type ItemType
        {
            get { return typeof(CurrentSpread); }
        }

        /// <summary>
        /// Gets the current attaching spread instance.
        /// </summary>
        public GcSpreadSheet Spread
        {
            get
            {
                return _spread;
            }
        }

        /// <summary>
        /// Gets the active sheet index of the current GcSpreadSheet.
        /// </summary>
        public int ActiveSheetIndex
        {
            get
            {
                // Returns -1 when no spread is attached.
                if (_spread != null)
                    return _spread.ActiveSheetIndex;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Gets a notification collection that contains the name of each sheet.
        /// </summary>
        public NotifyCollection<string> SheetNames
        {
            get
            {
                // An empty mirror is treated as not yet loaded and is filled on read. With a
                // spread that has zero sheets it stays empty.
                if (_spread != null && _sheetNames.Count == 0)
                {
                    foreach (Worksheet sheet in _spread.Sheets)
                    {
                        _sheetNames.Add(sheet.Name);
                    }
                }

                return _sheetNames;
            }
        }

        /// <summary>
        /// Gets the collection that contains the PageMarginSetting information of the page margins in the specified GcSpreadSheet instance. 
        /// </summary>
        public ObservableCollection<PageMarginSetting> PageMarginSettings
        {
            // Entries in order are a last-custom entry with every margin 0, then the Normal, Wide
            // and Narrow presets. For example, Normal is top/bottom 0.75, left/right 0.7 and
            // header/footer 0.3. The list is built once and the same instance is returned
            // afterwards.
            get
            {
                if (_result == null)
                {
                    _result = new ObservableCollection<PageMarginSetting>();
                    _result.Add(new PageMarginSetting() { ImagePath = "pack://application:,,,/SpreadSheetDesigner;component/Images/PageMarginCustom.png", Name = Resources.RibbonPageLayoutTab_LastCustomSettingMargin, Top = 0, Bottom = 0, Left = 0, Right = 0, Header = 0, Footer = 0 });
                    _result.Add(new PageMarginSetting() { ImagePath = "pack://application:,,,/SpreadSheetDesigner;component/Images/PageMarginNormal.png", Name = Resources.RibbonPageLayoutTab_NormalMargin, Top = 0.75, Bottom = 0.75, Left = 0.7, Right = 0.7, Header = 0.3, Footer = 0.3 });
                    _result.Add(new PageMarginSetting() { ImagePath = "pack://application:,,,/SpreadSheetDesigner;component/Images/PageMarginWide.png", Name = Resources.RibbonPageLayoutTab_WideMargin, Top = 1, Bottom = 1, Left = 1, Right = 1, Header = 0.5, Footer = 0.5 });
                    _result.Add(new PageMarginSetting() { ImagePath = "pack://application:,,,/SpreadSheetDesigner;component/Images/PageMarginNarrow.png", Name = Resources.RibbonPageLayoutTab_NarrowMargin, Top = 0.75, Bottom = 0.75, Left = 0.25, Right = 0.25, Header = 0.3, Footer = 0.3 });
                }
                return _result;
            }
        }

        /// <summary>
        /// Gets the collection that contains the hidden sheets in the spread.
        /// </summary>
        public Worksheet[] HiddenSheets
        {
            // Returns only tracked sheets still present in Spread.Sheets and drops the rest from
            // the tracking list. It iterates over a ToArray copy so entries can be removed from
            // _hiddenSheets during the loop.
            get
            {
                List<Worksheet> result = new List<Worksheet>();
                foreach (Worksheet sheet in _hiddenSheets.ToArray())
                {
                    if (Spread.Sheets.Contains(sheet))
                    {
                        result.Add(sheet);
                    }
                    else
                    {
                        _hiddenSheets.Remove(sheet);
                    }
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Undo entries. Index 0 is the entry whose description UpdateUndoDescription shows.
        /// </summary>
        public ObservableCollection<UndoRedoItem> UndoListItems
        {
            get { return undoListItems; }
        }

        public ObservableCollection<UndoRedoItem> RedoListItems
        {
            get { return redoListItems; }
        }

        public string UndoDescription
        {

            get { return _undodescription; }

            // The setter always raises PropertyChanged, even when the value is unchanged.
            set
            {
                _undodescription = value;
                OnPropertyChanged("UndoDescription");
            }
        }

        /// <summary>
        /// Changes to UndoListItems are not observed here, so this is called to refresh the text.
        /// With items, the first item's description is appended to "CannotUndo", so a description
        /// "Typing" yields "CannotUndoTyping". With no items, it resets to "CannotUndo".
        /// </summary>
        public void UpdateUndoDescription()
        {
            if (undoListItems != null && undoListItems.Count > 0)
            {
                UndoDescription = "CannotUndo" + undoListItems[0].Description;
            }
            else
            {
                UndoDescription = "CannotUndo";
            }
        }

        public string RedoDescription
        {
            get { return _redodescription; }

            // Like UndoDescription, raises PropertyChanged on every assignment.
            set
            {
                _redodescription = value;
                OnPropertyChanged("RedoDescription");
            }
        }

        /// <summary>
        /// Same as UpdateUndoDescription, but for the redo list with the "CannotRedo" prefix.
        /// </summary>
        public void UpdateRedoDescription()
        {
            if (redoListItems != null && redoListItems.Count > 0)
            {
                RedoDescription = "CannotRedo" + redoListItems[0].Description;
            }
            else
            {
                RedoDescription = "CannotRedo";
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Adds a handler that will be called when the property of the GcSpreadSheet changed.
        /// </summary>
        /// <remarks>This is a event of INotifyPropertyChanged interface.</remarks>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Triggers the INotifyPropertyChanged.PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The string is the property name that was changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Nothing is raised when no listener is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds no behavior beyond the base call.
        /// </summary>
        protected override void OnItemChanged(EditingContext context, ContextItem previousItem)
        {
            base.OnItemChanged(context, previousItem);

        }
        #endregion
        /// <summary>
        /// Adds a sheet only if it is absent, so repeated calls keep one entry per sheet.
        /// </summary>
        internal void AddHiddenSheets(Worksheet worksheet)
        {
            if (!this._hiddenSheets.Contains(worksheet))
            {
                this._hiddenSheets.Add(worksheet);
            }
        }

        /// <summary>
        /// Removing a sheet that is not in the list does nothing.
        /// </summary>
        internal void RemoveHiddenSheets(Worksheet worksheet)
        {
            if (this._hiddenSheets.Contains(worksheet))
            {
                this._hiddenSheets.Remove(worksheet);
            }
        }
    }
    #endregion
    /// <summary>
    /// PageMarginSetting class contains the PageMarginSetting information of the page margins in the specified GcSpreadSheet instance. 
    /// </summary>
    public class PageMarginSetting
    {
        /// <summary>
        /// The margin values below are plain doubles with no validation or change notification, and
        /// they are stored exactly as assigned.
        /// </summary>
        string _imagePath;
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                _imagePath = value;
            }
        }
        string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        double _top;
        public double Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
            }
        }
        double _bottom;
        public double Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = value;
            }
        }
        double _left;
        public double Left
        {
            get
            {
                return _left;
            }
            set
            {
                _left = value;
            }
        }
        double _right;
        public double Right
        {
            get
            {
                return _right;
            }
            set
            {
                _right = value;
            }
        }
        double _header;
        public double Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
            }
        }
        double _footer;
        public double Footer
        {
            get
            {
                return _footer;
            }
            set
            {
                _footer = value;
            }
        }
    }
    /// <summary>
    /// PageOrientationSetting class contains the PageOrientationSetting information of the page orientation in the specified GcSpreadSheet instance. 
    /// </summary>
    public class PageOrientationSetting
    {
        /// <summary>
        /// A plain holder with no change notification, so edits after binding are not pushed to the
        /// UI.
        /// </summary>
        string _imagePath;
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                _imagePath = value;
            }
        }
        string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        string _text;
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
    }

    public class FontFamilyConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 成员

        /// <summary>
        /// Reads the bound value as a string; a non-string value is passed on as null because of
        /// the as cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new System.Windows.Media.FontFamily(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way only: converting back throws NotSupportedException.
            throw new NotSupportedException();
        }

        #endregion
    }

    public abstract class ThemeColorConverterBase
    {
        /// <summary>
        /// Colors are ordered background 1, text 1, background 2, text 2, then accents 1 to 6. When
        /// integrated is true, hyperlink and followed hyperlink are added, giving 12 colors instead
        /// of 10.
        /// </summary>
        protected System.Windows.Media.Color[] GetThemeColorsArray(ThemeColor themeColor, bool integrated)
        {
            if (integrated)
            {
                return new System.Windows.Media.Color[]
                {
                    themeColor.BackgroundColor1,
                    themeColor.TextColor1,
                    themeColor.BackgroundColor2,
                    themeColor.TextColor2,
                    themeColor.Accent1,
                    themeColor.Accent2,
                    themeColor.Accent3,
                    themeColor.Accent4,
                    themeColor.Accent5,
                    themeColor.Accent6,
                    themeColor.Hyperlink,
                    themeColor.FollowedHyperlink
                };
            }
            else
            {
                return new System.Windows.Media.Color[]
                {
                    themeColor.BackgroundColor1,
                    themeColor.TextColor1,
                    themeColor.BackgroundColor2,
                    themeColor.TextColor2,
                    themeColor.Accent1,
                    themeColor.Accent2,
                    themeColor.Accent3,
                    themeColor.Accent4,
                    themeColor.Accent5,
                    themeColor.Accent6
                };
            }
        }
    }

    public class ThemeColorToArrayConverter : ThemeColorConverterBase, System.Windows.Data.IValueConverter
    {
        // Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a ThemeColor falls back to ThemeColors.Office.
            ThemeColor themeColor = value as ThemeColor;
            if (themeColor == null)
            {
                themeColor = ThemeColors.Office;
            }

            bool integrated = false;
            // The parameter counts only when it is a boxed bool. A string such as "True" leaves
            // integrated false and yields the 10-color array.
            if (parameter is bool)
            {
                integrated = (bool)parameter;
            }

            return GetThemeColorsArray(themeColor, integrated);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
