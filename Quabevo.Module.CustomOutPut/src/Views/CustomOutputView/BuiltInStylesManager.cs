/*
 * Keeps one shared list of named cell styles for the style picker, each paired with a display
 * category, and keeps it in step with the current spread found through EditingContext. The list is
 * built either from a given StyleInfoCollection (Init, RefreshStyles) or from the active
 * workbook's NamedStyles (BuiltInCellStyles, reached lazily through BuildInStyles). In both cases
 * it is sorted by the rank in styleCategoryTable, so unranked custom styles come first. AddStyle,
 * UpdateNamedStyle and Remove change the workbook and the list together, and a case-insensitive
 * name set backs Contains and the "Style N" names offered by CreateNewStyle. AddStyle and
 * CreateNewStyle expect the list to have been built first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GrapeCity.Windows.SpreadSheet.Data;
using System.Collections.ObjectModel;
using Quabevo.Module.CustomOutPut.Common;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// 内置样式管理器
    /// </summary>
    internal class BuiltInStylesManager
    {
        #region private fields

        /// <summary>
        /// Eagerly created single instance handed out by Instance; its private constructor fills
        /// both lookup tables once.
        /// </summary>
        private static readonly BuiltInStylesManager _builtInStylesManager = new BuiltInStylesManager();
        /// <summary>
        /// Upper-cased names of the styles in the list; this makes Contains and GetUniqueStyleName
        /// ignore letter case. Init and BuiltInCellStyles rebuild it, AddStyle extends it and
        /// Remove shrinks it.
        /// </summary>
        private HashSet<string> existingStyleNames = new HashSet<string>();
        private Dictionary<string, int> defaultExcelBuiltInStyles = new Dictionary<string, int>();
       
        #endregion

        #region constructor

        /// <summary>
        /// An explicit static constructor, even an empty one, makes the runtime run the
        /// _builtInStylesManager initializer at first use of the class rather than at an earlier
        /// point of its choosing.
        /// </summary>
        static BuiltInStylesManager()
        {

        }

        #endregion

        #region private constructor

        /// <summary>
        /// Rank of each known style name, used as the sort key by GetBuiltInStyleIndex and cut into
        /// display categories by GetBuiltInStyleCategory. Unlisted names rank 0. The ranges 1–4,
        /// 5–14, 15–20, 21–58 and 59–63 each map to one category, so a new entry must get a rank
        /// inside the range of the category it belongs to.
        /// </summary>
        Dictionary<string, int> styleCategoryTable = new Dictionary<string, int>();
        /// <summary>
        /// The list handed to callers; it is null until first built and becomes null again after
        /// Clear.
        /// </summary>
        private BuiltInStylesCollection builtInStyleCollection = null;

        /// <summary>
        /// 初始化 <see cref="BuiltInStylesManager" /> 类的新实例。
        /// </summary>
        private BuiltInStylesManager()
        {
            #region default styles definition

            // Dictionary.Add throws on a repeated key, so each name may appear only once in each
            // table.
            defaultExcelBuiltInStyles.Add("20% - Accent1", 30);
            defaultExcelBuiltInStyles.Add("20% - Accent2", 34);
            defaultExcelBuiltInStyles.Add("20% - Accent3", 38);
            defaultExcelBuiltInStyles.Add("20% - Accent4", 42);
            defaultExcelBuiltInStyles.Add("20% - Accent5", 46);
            defaultExcelBuiltInStyles.Add("20% - Accent6", 50);
            defaultExcelBuiltInStyles.Add("40% - Accent1", 31);
            defaultExcelBuiltInStyles.Add("40% - Accent2", 35);
            defaultExcelBuiltInStyles.Add("40% - Accent3", 39);
            defaultExcelBuiltInStyles.Add("40% - Accent4", 43);
            defaultExcelBuiltInStyles.Add("40% - Accent5", 47);
            defaultExcelBuiltInStyles.Add("40% - Accent6", 51);
            defaultExcelBuiltInStyles.Add("60% - Accent1", 32);
            defaultExcelBuiltInStyles.Add("60% - Accent2", 36);
            defaultExcelBuiltInStyles.Add("60% - Accent3", 40);
            defaultExcelBuiltInStyles.Add("60% - Accent4", 44);
            defaultExcelBuiltInStyles.Add("60% - Accent5", 48);
            defaultExcelBuiltInStyles.Add("60% - Accent6", 52);
            defaultExcelBuiltInStyles.Add("Accent1", 29);
            defaultExcelBuiltInStyles.Add("Accent2", 33);
            defaultExcelBuiltInStyles.Add("Accent3", 37);
            defaultExcelBuiltInStyles.Add("Accent4", 41);
            defaultExcelBuiltInStyles.Add("Accent5", 45);
            defaultExcelBuiltInStyles.Add("Accent6", 49);
            defaultExcelBuiltInStyles.Add("Bad", 27);
            defaultExcelBuiltInStyles.Add("Calculation", 22);
            defaultExcelBuiltInStyles.Add("Check Cell", 23);
            defaultExcelBuiltInStyles.Add("Comma", 3);
            defaultExcelBuiltInStyles.Add("Comma [0]", 6);
            defaultExcelBuiltInStyles.Add("Currency", 4);
            defaultExcelBuiltInStyles.Add("Currency [0]", 7);
            defaultExcelBuiltInStyles.Add("Explanatory Text", 53);
            defaultExcelBuiltInStyles.Add("Good", 26);
            defaultExcelBuiltInStyles.Add("Heading 1", 16);
            defaultExcelBuiltInStyles.Add("Heading 2", 17);
            defaultExcelBuiltInStyles.Add("Heading 3", 18);
            defaultExcelBuiltInStyles.Add("Heading 4", 19);
            defaultExcelBuiltInStyles.Add("Input", 20);
            defaultExcelBuiltInStyles.Add("Linked Cell", 24);
            defaultExcelBuiltInStyles.Add("Neutral", 28);
            defaultExcelBuiltInStyles.Add("Normal", 0);
            defaultExcelBuiltInStyles.Add("Note", 10);
            defaultExcelBuiltInStyles.Add("Output", 21);
            defaultExcelBuiltInStyles.Add("Percent", 5);
            defaultExcelBuiltInStyles.Add("Title", 15);
            defaultExcelBuiltInStyles.Add("Total", 25);
            defaultExcelBuiltInStyles.Add("Warning Text", 11);

            defaultExcelBuiltInStyles.Add("Hyperlink", 8);
            defaultExcelBuiltInStyles.Add("FollowedHyperLink", 9);

            // All RowLevel_n names share one value and all ColLevel_n names share another, so
            // values in this table are not unique.
            defaultExcelBuiltInStyles.Add("RowLevel_1", 1);
            defaultExcelBuiltInStyles.Add("RowLevel_2", 1);
            defaultExcelBuiltInStyles.Add("RowLevel_3", 1);
            defaultExcelBuiltInStyles.Add("RowLevel_4", 1);
            defaultExcelBuiltInStyles.Add("RowLevel_5", 1);
            defaultExcelBuiltInStyles.Add("RowLevel_6", 1);
            defaultExcelBuiltInStyles.Add("RowLevel_7", 1);
            defaultExcelBuiltInStyles.Add("ColLevel_1", 2);
            defaultExcelBuiltInStyles.Add("ColLevel_2", 2);
            defaultExcelBuiltInStyles.Add("ColLevel_3", 2);
            defaultExcelBuiltInStyles.Add("ColLevel_4", 2);
            defaultExcelBuiltInStyles.Add("ColLevel_5", 2);
            defaultExcelBuiltInStyles.Add("ColLevel_6", 2);
            defaultExcelBuiltInStyles.Add("ColLevel_7", 2);
            #endregion

            #region Style category helpers

            styleCategoryTable.Add("Normal", 1);
            styleCategoryTable.Add("Bad", 2);
            styleCategoryTable.Add("Good", 3);
            styleCategoryTable.Add("Neutral", 4);
            styleCategoryTable.Add("Calculation", 5);
            styleCategoryTable.Add("Check Cell", 6);
            styleCategoryTable.Add("Explanatory Text", 7);
            styleCategoryTable.Add("FollowedHyperLink", 8);
            styleCategoryTable.Add("Hyperlink", 9);
            styleCategoryTable.Add("Input", 10);
            styleCategoryTable.Add("Linked Cell", 11);
            styleCategoryTable.Add("Note", 12);
            styleCategoryTable.Add("Output", 13);
            styleCategoryTable.Add("Warning Text", 14);
            styleCategoryTable.Add("Heading 1", 15);
            styleCategoryTable.Add("Heading 2", 16);
            styleCategoryTable.Add("Heading 3", 17);
            styleCategoryTable.Add("Heading 4", 18);
            styleCategoryTable.Add("Title", 19);
            styleCategoryTable.Add("Total", 20);
            styleCategoryTable.Add("20% - Accent1", 21);
            styleCategoryTable.Add("20% - Accent2", 22);
            styleCategoryTable.Add("20% - Accent3", 23);
            styleCategoryTable.Add("20% - Accent4", 24);
            styleCategoryTable.Add("20% - Accent5", 25);
            styleCategoryTable.Add("20% - Accent6", 26);
            styleCategoryTable.Add("40% - Accent1", 27);
            styleCategoryTable.Add("40% - Accent2", 28);
            styleCategoryTable.Add("40% - Accent3", 29);
            styleCategoryTable.Add("40% - Accent4", 30);
            styleCategoryTable.Add("40% - Accent5", 31);
            styleCategoryTable.Add("40% - Accent6", 32);
            styleCategoryTable.Add("60% - Accent1", 33);
            styleCategoryTable.Add("60% - Accent2", 34);
            styleCategoryTable.Add("60% - Accent3", 35);
            styleCategoryTable.Add("60% - Accent4", 36);
            styleCategoryTable.Add("60% - Accent5", 37);
            styleCategoryTable.Add("60% - Accent6", 38);
            styleCategoryTable.Add("Accent1", 39);
            styleCategoryTable.Add("Accent2", 40);
            styleCategoryTable.Add("Accent3", 41);
            styleCategoryTable.Add("Accent4", 42);
            styleCategoryTable.Add("Accent5", 43);
            styleCategoryTable.Add("Accent6", 44);

            // ColLevel and RowLevel names sit in ranks 45–58, inside the Themed Cell Styles range,
            // so they are listed under that category.
            styleCategoryTable.Add("ColLevel_1", 45);
            styleCategoryTable.Add("ColLevel_2", 46);
            styleCategoryTable.Add("ColLevel_3", 47);
            styleCategoryTable.Add("ColLevel_4", 48);
            styleCategoryTable.Add("ColLevel_5", 49);
            styleCategoryTable.Add("ColLevel_6", 50);
            styleCategoryTable.Add("ColLevel_7", 51);
            styleCategoryTable.Add("RowLevel_1", 52);
            styleCategoryTable.Add("RowLevel_2", 53);
            styleCategoryTable.Add("RowLevel_3", 54);
            styleCategoryTable.Add("RowLevel_4", 55);
            styleCategoryTable.Add("RowLevel_5", 56);
            styleCategoryTable.Add("RowLevel_6", 57);
            styleCategoryTable.Add("RowLevel_7", 58);

            // Ranks 59–63 give Number Format; a rank above 63 would fall through to Custom.
            styleCategoryTable.Add("Comma", 59);
            styleCategoryTable.Add("Comma [0]", 60);
            styleCategoryTable.Add("Currency", 61);
            styleCategoryTable.Add("Currency [0]", 62);
            styleCategoryTable.Add("Percent", 63); 

            #endregion
        }

        #endregion

        #region public properitys

        /// <summary>
        /// 获取 <see cref="BuiltInStylesManager" /> 类的实例。
        /// </summary>
        public static BuiltInStylesManager Instance
        {
            get
            {
                return _builtInStylesManager;
            }
        }


        /// <summary>
        /// 获取内置样式的只读集合。
        /// </summary>
        public ReadOnlyObservableCollection<BuiltInStyle> BuildInStyles
        {
            get
            {
                // Built on first read from the active workbook; later reads reuse the same list,
                // so workbook changes made other than through this manager show up only after
                // Clear, Init or BuiltInCellStyles.
                if (builtInStyleCollection == null)
                {
                    builtInStyleCollection = BuiltInCellStyles();
                }
                // Each call returns a fresh read-only wrapper, but all wrappers view the same
                // underlying list, so later inserts and removals still reach bound views.
                return new ReadOnlyObservableCollection<BuiltInStyle>(builtInStyleCollection);
            }
        }

        #endregion

        #region public functions

        /// <summary>
        /// 清除当前管理器中所有的样式内容。
        /// </summary>
        public void Clear()
        {
            // Clearing in place notifies views bound to the old list before the reference is
            // dropped; the next BuildInStyles read rebuilds from the workbook. existingStyleNames
            // is left unchanged, so Contains keeps answering from the last build until Init or
            // BuiltInCellStyles runs.
            if (builtInStyleCollection != null)
                builtInStyleCollection.Clear();
            builtInStyleCollection = null;

        }

        /// <summary>
        /// 判断当前样式集合是否包含指定的样式。
        /// </summary>
        /// <param name="styleName">样式名称。</param>
        /// <returns>如果包含指定的样式，返回true；否则，返回false。</returns>
        public bool Contains(string styleName)
        {
            if (existingStyleNames == null)
                return false;

            // Compares in upper case, so "normal" matches a style stored as "Normal".
            return existingStyleNames.Contains(styleName.ToUpperInvariant());
        }

        #endregion

        #region public methods

        /// <summary>
        /// 在 <see cref="StyleInfoCollection"/> 的基础上初始化内置样式集合。
        /// </summary>
        /// <param name="styleInfoCollection">样式集合。</param>
        internal void Init(StyleInfoCollection styleInfoCollection)
        {
            // Reuses the existing list object when there is one, so wrappers already returned by
            // BuildInStyles see the new contents.
            if (builtInStyleCollection != null)
                builtInStyleCollection.Clear();
            else
                builtInStyleCollection = new BuiltInStylesCollection();

            existingStyleNames.Clear();

            if (styleInfoCollection != null)
            {
                List<StyleInfo> styleInfos = new List<StyleInfo>();

                foreach (StyleInfo styleInfo in styleInfoCollection)
                {
                    styleInfos.Add(styleInfo);
                }

                // OrderBy is a stable sort. Unlisted names (rank 0) keep their original order
                // ahead of "Normal" (rank 1), and ranked names follow, e.g. "Style 1", "Normal",
                // "Bad", "Good".
                styleInfos = styleInfos.OrderBy(item => GetBuiltInStyleIndex(item.Name)).ToList();

                if (styleInfoCollection != null)
                {
                    foreach (StyleInfo styleInfo in styleInfos)
                    {
                        // Blank names and names starting with "__builtIn" are left out of both the
                        // list and the name set.
                        if (!string.IsNullOrWhiteSpace(styleInfo.Name) && !styleInfo.Name.StartsWith("__builtIn"))
                        {
                            existingStyleNames.Add(styleInfo.Name.ToUpperInvariant());

                            BuiltInStyle buiInStyle = new BuiltInStyle(styleInfo.Name, GetBuiltInStyleCategory(styleInfo.Name), styleInfo);
                            builtInStyleCollection.Add(buiInStyle);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Ignores a null style, a blank name, or a name already present in any letter case.
        /// Otherwise it adds the style to the name set, the list and, when a workbook exists, the
        /// workbook's NamedStyles.
        /// </summary>
        internal void AddStyle(StyleInfo styleInfo)
        {
            if (styleInfo != null 
                && !string.IsNullOrWhiteSpace(styleInfo.Name) 
                && !existingStyleNames.Contains(styleInfo.Name.ToUpperInvariant()))
            {
                existingStyleNames.Add(styleInfo.Name.ToUpperInvariant());
                int index = 0;
                // The new entry goes just before "Normal", behind the other unranked custom
                // styles, which matches the sorted order. If there is no "Normal" entry, index
                // stays 0 and the entry goes first.
                for (int i = 0; i < builtInStyleCollection.Count; i++)
                {
                    if (builtInStyleCollection[i].Name == "Normal")
                    {
                        index = i;
                        break;
                    }
                }
                builtInStyleCollection.Insert(index, new BuiltInStyle(styleInfo.Name, GetBuiltInStyleCategory(styleInfo.Name), styleInfo));

                var currentSpread = EditingContext.Instance.Items.GetValue(typeof(CurrentSpread)) as CurrentSpread;

                // The workbook receives the style only when a spread and a workbook exist, and
                // NamedStyles is created if it is missing. The list and the name set are updated
                // in either case. InvalidateSheet makes the sheet redraw with the new style.
                if (currentSpread.Spread != null && currentSpread.Spread.Workbook != null)
                {
                    if (currentSpread.Spread.Workbook.NamedStyles == null)
                        currentSpread.Spread.Workbook.NamedStyles = new StyleInfoCollection();
                    currentSpread.Spread.Workbook.NamedStyles.Add(styleInfo);
                    currentSpread.Spread.InvalidateSheet();
                }
            }
        }

        public List<StyleInfo> GetCurrentStyles()
        {
            // Returns a new list holding what the active workbook's NamedStyles enumerates. It is
            // empty when there is no spread, workbook or named-style collection.
            List<StyleInfo> styleInfos = new List<StyleInfo>();

            var currentSpread = EditingContext.Instance.Items.GetValue<CurrentSpread>();
            if (currentSpread != null
                && currentSpread.Spread != null
                && currentSpread.Spread.Workbook != null
                && currentSpread.Spread.Workbook.NamedStyles != null)
            {
                foreach (StyleInfo styleInfo in currentSpread.Spread.Workbook.NamedStyles)
                {
                    styleInfos.Add(styleInfo);
                }
            }
            return styleInfos;
        }


        /// <summary>
        /// 获取默认的内置样式集合。
        /// </summary>
        /// <returns></returns>
        public BuiltInStylesCollection BuiltInCellStyles()
        {
            // Rebuilds the list from GetCurrentStyles in the same rank order as Init, but keeps
            // every name; Init's filter on blank or "__builtIn" names does not apply here.
            if (builtInStyleCollection == null)
                builtInStyleCollection = new BuiltInStylesCollection();
            else
                builtInStyleCollection.Clear();

            existingStyleNames.Clear();

            // 这段代码是用于对Excel的样式进行排序，并且添加到内置样式集合中
            var styleInfos = GetCurrentStyles().OrderBy(item => GetBuiltInStyleIndex(item.Name));
            foreach (var styleInfo in styleInfos)
            {
                existingStyleNames.Add(styleInfo.Name.ToUpperInvariant());
                BuiltInStyle buiInStyle = new BuiltInStyle(styleInfo.Name, GetBuiltInStyleCategory(styleInfo.Name), styleInfo);
                builtInStyleCollection.Add(buiInStyle);
            }
            return builtInStyleCollection;
        }


        public StyleInfo CreateNewStyle()
        {
            // Starts from a clone of the list's "Normal" entry, so that entry must be present; the
            // copy can then be changed without touching Normal.
            StyleInfo normalStyleInfo = this.builtInStyleCollection.Where(item => item.Name == "Normal").FirstOrDefault().StyleInfo;
            StyleInfo newStyleInfo = normalStyleInfo.Clone() as StyleInfo;

            var currentSpread = EditingContext.Instance.Items.GetValue<CurrentSpread>();
            if (currentSpread != null
                && currentSpread.Spread != null
                && currentSpread.Spread.ActiveSheet != null
                )
            {
                //设置默认垂直居中
                newStyleInfo.VerticalAlignment = currentSpread.Spread.ActiveSheet.DefaultStyle.VerticalAlignment;    
            }
            // The name is not reserved until AddStyle adds the style, so two calls without an
            // AddStyle between them propose the same name.
            newStyleInfo.Name = GetUniqueStyleName();
            return newStyleInfo;
        }


        #region private functions

        /// <summary>
        /// 获取唯一的样式名称。
        /// </summary>
        /// <returns></returns>
        private string GetUniqueStyleName()
        {
            // Counts up from 1 and returns the first "Style N" not in existingStyleNames in any
            // case. With "Style 1" and "STYLE 2" present it yields "Style 3". Gaps are reused, so
            // after "Style 1" is removed it is offered again.
            int index = 1;
            while (true)
            {
                string styleName = "Style " + index;
                if (!existingStyleNames.Contains(styleName.ToUpperInvariant()))
                {
                    return styleName;
                }
                index++;
            }
        }

        /// <summary>
        /// 根据样式名称获取样式的类别。
        /// </summary>
        /// <param name="name">样式名称。</param>
        /// <returns>样式类别。</returns>
        private string GetBuiltInStyleCategory(string name)
        {
            // TryGetValue leaves 0 for an unknown name, which gives "Custom". Example: "Heading 2"
            // ranks 16; it fails the <=4 and <=14 tests and stops at <=20, giving "Titles and
            // Headings". "Currency" ranks 61, giving "Number Format".
            int styleCategory = 0;

            styleCategoryTable.TryGetValue(name, out styleCategory);

            if (styleCategory == 0)
            {
                return "Custom";
            }
            else if (styleCategory <= 4)
            {
                return "Good, Bad and Neutral";
            }
            else if (styleCategory <= 14)
            {
                return "Data and Model";
            }
            else if (styleCategory <= 20)
            {
                return "Titles and Headings";
            }
            else if (styleCategory <= 58)
            {
                return "Themed Cell Styles";
            }
            else if (styleCategory <= 63)
            {
                return "Number Format";
            }
            return "Custom";
        }


        /// <summary>
        /// 根据样式名称获取样式的索引。
        /// </summary>
        /// <param name="name">样式名称。</param>
        /// <returns>样式索引。</returns>
        private int GetBuiltInStyleIndex(string name)
        {
            // Unknown names return 0, the lowest rank, which puts custom styles first when
            // sorting.
            int styleCategory = 0;

            styleCategoryTable.TryGetValue(name, out styleCategory);
            return styleCategory;
        }

        #endregion


        internal void RefreshStyles()
        {
            // Rebuilds through Init from the spread's own NamedStyles, not Workbook.NamedStyles,
            // so Init's filter on blank and "__builtIn" names applies.
            var cmd =EditingContext.Instance.Items.GetValue(typeof(CurrentSpread)) as CurrentSpread;
            Init(cmd.Spread.NamedStyles);
        }


        /// <summary>
        /// 更新指定名称的样式。
        /// </summary>
        /// <param name="name">样式名称。</param>
        /// <param name="newStyle">新的样式对象。</param>
        public void UpdateNamedStyle(string name, StyleInfo newStyle)
        {
            // Works in three steps. First, the workbook gets a renamed clone only if it already
            // holds a style of that name. Second, the list entry with exactly that name
            // (case-sensitive) takes newStyle through its setter, which stores its own clone.
            // Third, for "Normal" in any case, the active sheet's default style is set to newStyle
            // itself.
            var cmd = EditingContext.Instance.Items.GetValue<CurrentSpread>();
            if (cmd != null
                && cmd.Spread != null
                && cmd.Spread.Workbook != null
                && cmd.Spread.Workbook.NamedStyles != null
                )
            {
                var oldStyle = cmd.Spread.Workbook.NamedStyles.Find(name);
                if (oldStyle != null)//重写累加，而不是替换掉
                {
                    // The clone is given the name it was looked up by, whatever name newStyle
                    // carries.
                    StyleInfo valueStyle = newStyle.Clone() as StyleInfo;
                    valueStyle.Name = name;
                    cmd.Spread.Workbook.NamedStyles.Add(valueStyle);
                    cmd.Spread.InvalidateSheet();
                }
            }
            if (builtInStyleCollection != null)
            {
                foreach (var style in builtInStyleCollection)
                {
                    if (style.Name == name)
                    {
                        style.StyleInfo = newStyle;
                        break;
                    }
                }
            }
            if (name.ToUpperInvariant() == "NORMAL" && 
                cmd != null 
                && cmd.Spread != null 
                && cmd.Spread.ActiveSheet != null )
                cmd.Spread.ActiveSheet.DefaultStyle = newStyle;
        }

        /// <summary>
        /// 移除指定名称的样式。
        /// </summary>
        /// <param name="name">样式名称。</param>
        internal void Remove(string name)
        {
            // Removes the style from the workbook and from the list independently; a name found in
            // only one of them is still removed there.
            var cmd = EditingContext.Instance.Items.GetValue<CurrentSpread>();
            if (cmd != null && cmd.Spread != null && cmd.Spread.Workbook != null && cmd.Spread.Workbook.NamedStyles != null)
            {
                var oldStyle = cmd.Spread.Workbook.NamedStyles.Find(name);
                if (oldStyle != null)
                {
                    cmd.Spread.Workbook.NamedStyles.Remove(oldStyle);
                    cmd.Spread.InvalidateSheet();
                }
            }

            if (builtInStyleCollection != null)
            {
                for (int i = 0; i < builtInStyleCollection.Count; i++)
                {
                    // This list match is case-sensitive, while the name set is keyed in upper
                    // case.
                    if (builtInStyleCollection[i].Name == name)
                    {
                        // The name is also dropped from existingStyleNames, so it can be added again
                        // and GetUniqueStyleName may offer it.
                        builtInStyleCollection.RemoveAt(i);
                        existingStyleNames.Remove(name.ToUpperInvariant());
                        break;
                    }
                }
            }
        }
        #endregion
    }


    /// <summary>
    /// 当前样式集合中的某个实例。
    /// </summary>
    public class BuiltInStyle : INotifyPropertyChanged
    {
        #region private fields

        private string name;
        private string category;
        private StyleInfo styleInfo;

        #endregion

        #region constructors

        /// <summary>
        /// 初始化 <see cref="BuiltInStyle" /> 类的新实例。
        /// </summary>
        public BuiltInStyle()
            : this(string.Empty, "0", new StyleInfo())
        { }

        /// <summary>
        /// 初始化 <see cref="BuiltInStyle" /> 类的新实例。
        /// </summary>
        /// <param name="name">样式名称。</param>
        /// <param name="Category">样式类别。</param>
        /// <param name="styleInfo">样式对象。</param>
        public BuiltInStyle(string name, string Category, StyleInfo styleInfo)
        {
            // Keeps the given StyleInfo reference as it is, whereas the StyleInfo setter stores a
            // clone.
            this.name = name;
            this.category = Category;
            this.styleInfo = styleInfo;
        }

        #endregion

        #region event

        /// <summary>
        /// 发生属性值更改时发生。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region public properties

        /// <summary>
        /// 样式名称。
        /// </summary>
        /// <value>
        /// 样式名称。
        /// </value>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// 样式类别。
        /// </summary>
        /// <value>
        /// 样式类别。
        /// </value>
        public string Category
        {
            get
            {
                return category;
            }
            // Category raises no PropertyChanged, so views bound to it do not update when it
            // changes after creation.
            set
            {
                category = value;
            }
        }

        /// <summary>
        /// 样式对象。
        /// </summary>
        /// <value>
        /// 样式对象。
        /// </value>
        public StyleInfo StyleInfo
        {
            get
            {
                return styleInfo;
            }
            set
            {
                // Stores a clone, so later edits to the caller's object do not show here; a null
                // value stays null. PropertyChanged is raised even when the new value equals the
                // old one.
                styleInfo = value == null ? null : value.Clone() as StyleInfo;
                RaisePropertyChanged("StyleInfo");
            }
        }

        #endregion

        #region private functions

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        private void RaisePropertyChanged(string propertyName)
        {
            // An event with no subscribers is null, so it is checked before being raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    /// <summary>
    /// 带样式的包含预置内置样式的集合。
    /// </summary>
    internal class BuiltInStylesCollection : ObservableCollection<BuiltInStyle>
    {
        #region constructors

        /// <summary>
        /// 初始化 <see cref="BuiltInStylesCollection" /> 类的新实例。
        /// </summary>
        public BuiltInStylesCollection()
        {
        }

        #endregion
    }
}
