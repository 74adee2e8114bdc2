// Stand-in for GrapeCity.Windows.SpreadSheet.Data.StyleInfo and its collection: a named set of cell style settings; a setting not made falls back to the next style in line.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public class StyleInfo
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public StyleInfo()
        {
        }

        public StyleInfo(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public Brush Background { get { return Get<Brush>("Background", null); } set { Set("Background", value); } }

        public string BackgroundThemeColor { get { return Get<string>("BackgroundThemeColor", null); } set { Set("BackgroundThemeColor", value); } }

        public Brush Foreground { get { return Get<Brush>("Foreground", null); } set { Set("Foreground", value); } }

        public string ForegroundThemeColor { get { return Get<string>("ForegroundThemeColor", null); } set { Set("ForegroundThemeColor", value); } }

        public BorderLine BorderLeft { get { return Get<BorderLine>("BorderLeft", null); } set { Set("BorderLeft", value); } }

        public BorderLine BorderTop { get { return Get<BorderLine>("BorderTop", null); } set { Set("BorderTop", value); } }

        public BorderLine BorderRight { get { return Get<BorderLine>("BorderRight", null); } set { Set("BorderRight", value); } }

        public BorderLine BorderBottom { get { return Get<BorderLine>("BorderBottom", null); } set { Set("BorderBottom", value); } }

        public FontFamily FontFamily { get { return Get<FontFamily>("FontFamily", null); } set { Set("FontFamily", value); } }

        public string FontTheme { get { return Get<string>("FontTheme", null); } set { Set("FontTheme", value); } }

        public double FontSize { get { return Get("FontSize", -1.0); } set { Set("FontSize", value); } }

        public FontStretch FontStretch { get { return Get("FontStretch", FontStretches.Normal); } set { Set("FontStretch", value); } }

        public FontStyle FontStyle { get { return Get("FontStyle", FontStyles.Normal); } set { Set("FontStyle", value); } }

        public FontWeight FontWeight { get { return Get("FontWeight", FontWeights.Normal); } set { Set("FontWeight", value); } }

        public bool Underline { get { return Get("Underline", false); } set { Set("Underline", value); } }

        public bool Strikethrough { get { return Get("Strikethrough", false); } set { Set("Strikethrough", value); } }

        public IFormatter Formatter { get { return Get<IFormatter>("Formatter", null); } set { Set("Formatter", value); } }

        public CellHorizontalAlignment HorizontalAlignment { get { return Get("HorizontalAlignment", CellHorizontalAlignment.General); } set { Set("HorizontalAlignment", value); } }

        public CellVerticalAlignment VerticalAlignment { get { return Get("VerticalAlignment", CellVerticalAlignment.Bottom); } set { Set("VerticalAlignment", value); } }

        public int TextIndent { get { return Get("TextIndent", 0); } set { Set("TextIndent", value); } }

        public bool WordWrap { get { return Get("WordWrap", false); } set { Set("WordWrap", value); } }

        public bool ShrinkToFit { get { return Get("ShrinkToFit", false); } set { Set("ShrinkToFit", value); } }

        public bool Locked { get { return Get("Locked", true); } set { Set("Locked", value); } }

        public DataValidator DataValidator { get { return Get<DataValidator>("DataValidator", null); } set { Set("DataValidator", value); } }

        public void ResetBackground() { Reset("Background"); }

        public void ResetBackgroundThemeColor() { Reset("BackgroundThemeColor"); }

        public void ResetForeground() { Reset("Foreground"); }

        public void ResetForegroundThemeColor() { Reset("ForegroundThemeColor"); }

        public void ResetBorderLeft() { Reset("BorderLeft"); }

        public void ResetBorderTop() { Reset("BorderTop"); }

        public void ResetBorderRight() { Reset("BorderRight"); }

        public void ResetBorderBottom() { Reset("BorderBottom"); }

        public void ResetFontSize() { Reset("FontSize"); }

        public void ResetHorizontalAlignment() { Reset("HorizontalAlignment"); }

        public void ResetVerticalAlignment() { Reset("VerticalAlignment"); }

        public StyleInfo Clone()
        {
            var copy = new StyleInfo(Name);
            foreach (var pair in _values)
            {
                copy._values[pair.Key] = pair.Value;
            }

            return copy;
        }

        internal bool IsSet(string property)
        {
            return _values.ContainsKey(property);
        }

        internal T Get<T>(string property, T fallback)
        {
            object value;
            return _values.TryGetValue(property, out value) ? (T)value : fallback;
        }

        internal void Set(string property, object value)
        {
            _values[property] = value;
        }

        internal void Reset(string property)
        {
            _values.Remove(property);
        }
    }

    public class StyleInfoCollection : Collection<StyleInfo>
    {
        /// <summary>The style with this name, or null.</summary>
        public StyleInfo Find(string name)
        {
            foreach (var style in this)
            {
                if (style.Name == name)
                {
                    return style;
                }
            }

            return null;
        }
    }
}
