// Stand-in base of the GrapeCity spread sheet's Cell, Row and Column (GrapeCity.Windows.SpreadSheet.Data): the style settings they share; reading falls back along the owner's chain of styles.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public abstract class CellStyleHolder
    {
        private static readonly StyleInfo Defaults = new StyleInfo();

        internal CellStyleHolder(Worksheet worksheet)
        {
            Worksheet = worksheet;
        }

        internal Worksheet Worksheet { get; private set; }

        public Brush Background { get { return Read("Background", s => s.Background); } set { Own.Background = value; } }

        public string BackgroundThemeColor { get { return Read("BackgroundThemeColor", s => s.BackgroundThemeColor); } set { Own.BackgroundThemeColor = value; } }

        public Brush Foreground { get { return Read("Foreground", s => s.Foreground); } set { Own.Foreground = value; } }

        public string ForegroundThemeColor { get { return Read("ForegroundThemeColor", s => s.ForegroundThemeColor); } set { Own.ForegroundThemeColor = value; } }

        public BorderLine BorderLeft { get { return Read("BorderLeft", s => s.BorderLeft); } set { Own.BorderLeft = value; } }

        public BorderLine BorderTop { get { return Read("BorderTop", s => s.BorderTop); } set { Own.BorderTop = value; } }

        public BorderLine BorderRight { get { return Read("BorderRight", s => s.BorderRight); } set { Own.BorderRight = value; } }

        public BorderLine BorderBottom { get { return Read("BorderBottom", s => s.BorderBottom); } set { Own.BorderBottom = value; } }

        public FontFamily FontFamily { get { return Read("FontFamily", s => s.FontFamily); } set { Own.FontFamily = value; } }

        public string FontTheme { get { return Read("FontTheme", s => s.FontTheme); } set { Own.FontTheme = value; } }

        public double FontSize { get { return Read("FontSize", s => s.FontSize); } set { Own.FontSize = value; } }

        public FontStretch FontStretch { get { return Read("FontStretch", s => s.FontStretch); } set { Own.FontStretch = value; } }

        public FontStyle FontStyle { get { return Read("FontStyle", s => s.FontStyle); } set { Own.FontStyle = value; } }

        public FontWeight FontWeight { get { return Read("FontWeight", s => s.FontWeight); } set { Own.FontWeight = value; } }

        public bool Underline { get { return Read("Underline", s => s.Underline); } set { Own.Underline = value; } }

        public bool Strikethrough { get { return Read("Strikethrough", s => s.Strikethrough); } set { Own.Strikethrough = value; } }

        public IFormatter Formatter { get { return Read("Formatter", s => s.Formatter); } set { Own.Formatter = value; } }

        public CellHorizontalAlignment HorizontalAlignment { get { return Read("HorizontalAlignment", s => s.HorizontalAlignment); } set { Own.HorizontalAlignment = value; } }

        public CellVerticalAlignment VerticalAlignment { get { return Read("VerticalAlignment", s => s.VerticalAlignment); } set { Own.VerticalAlignment = value; } }

        public int TextIndent { get { return Read("TextIndent", s => s.TextIndent); } set { Own.TextIndent = value; } }

        public bool WordWrap { get { return Read("WordWrap", s => s.WordWrap); } set { Own.WordWrap = value; } }

        public bool ShrinkToFit { get { return Read("ShrinkToFit", s => s.ShrinkToFit); } set { Own.ShrinkToFit = value; } }

        public bool Locked { get { return Read("Locked", s => s.Locked); } set { Own.Locked = value; } }

        public DataValidator DataValidator { get { return Read("DataValidator", s => s.DataValidator); } set { Own.DataValidator = value; } }

        public void ResetBackground() { ResetOwn("Background"); }

        public void ResetBackgroundThemeColor() { ResetOwn("BackgroundThemeColor"); }

        public void ResetForeground() { ResetOwn("Foreground"); }

        public void ResetForegroundThemeColor() { ResetOwn("ForegroundThemeColor"); }

        public void ResetBorderLeft() { ResetOwn("BorderLeft"); }

        public void ResetBorderTop() { ResetOwn("BorderTop"); }

        public void ResetBorderRight() { ResetOwn("BorderRight"); }

        public void ResetBorderBottom() { ResetOwn("BorderBottom"); }

        public void ResetFontSize() { ResetOwn("FontSize"); }

        public void ResetHorizontalAlignment() { ResetOwn("HorizontalAlignment"); }

        public void ResetVerticalAlignment() { ResetOwn("VerticalAlignment"); }

        /// <summary>This element's own style, created on the first write.</summary>
        internal abstract StyleInfo GetOwnStyle(bool create);

        /// <summary>The styles read, in order, when this element has no setting of its own.</summary>
        internal abstract IEnumerable<StyleInfo> FallbackStyles();

        private StyleInfo Own
        {
            get { return GetOwnStyle(true); }
        }

        private T Read<T>(string property, Func<StyleInfo, T> read)
        {
            var own = GetOwnStyle(false);
            if (own != null && own.IsSet(property))
            {
                return read(own);
            }

            foreach (var style in FallbackStyles())
            {
                if (style != null && style.IsSet(property))
                {
                    return read(style);
                }
            }

            return read(Defaults);
        }

        private void ResetOwn(string property)
        {
            var own = GetOwnStyle(false);
            if (own != null)
            {
                own.Reset(property);
            }
        }
    }
}
