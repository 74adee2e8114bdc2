// Stand-in for the GrapeCity spread sheet's themes (GrapeCity.Windows.SpreadSheet.Data): theme colours and fonts; the built-in Office colour set.
using System.Windows.Media;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public class ThemeColor
    {
        public ThemeColor(string name, Color textColor1, Color textColor2, Color backgroundColor1, Color backgroundColor2,
            Color accent1, Color accent2, Color accent3, Color accent4, Color accent5, Color accent6, Color hyperlink, Color followedHyperlink)
        {
            Name = name;
            TextColor1 = textColor1;
            TextColor2 = textColor2;
            BackgroundColor1 = backgroundColor1;
            BackgroundColor2 = backgroundColor2;
            Accent1 = accent1;
            Accent2 = accent2;
            Accent3 = accent3;
            Accent4 = accent4;
            Accent5 = accent5;
            Accent6 = accent6;
            Hyperlink = hyperlink;
            FollowedHyperlink = followedHyperlink;
        }

        public string Name { get; private set; }

        public Color TextColor1 { get; private set; }

        public Color TextColor2 { get; private set; }

        public Color BackgroundColor1 { get; private set; }

        public Color BackgroundColor2 { get; private set; }

        public Color Accent1 { get; private set; }

        public Color Accent2 { get; private set; }

        public Color Accent3 { get; private set; }

        public Color Accent4 { get; private set; }

        public Color Accent5 { get; private set; }

        public Color Accent6 { get; private set; }

        public Color Hyperlink { get; private set; }

        public Color FollowedHyperlink { get; private set; }
    }

    public static class ThemeColors
    {
        public static readonly ThemeColor Office = new ThemeColor("Office",
            Colors.Black, Color.FromRgb(0x1F, 0x49, 0x7D), Colors.White, Color.FromRgb(0xEE, 0xEC, 0xE1),
            Color.FromRgb(0x4F, 0x81, 0xBD), Color.FromRgb(0xC0, 0x50, 0x4D), Color.FromRgb(0x9B, 0xBB, 0x59),
            Color.FromRgb(0x80, 0x64, 0xA2), Color.FromRgb(0x4B, 0xAC, 0xC6), Color.FromRgb(0xF7, 0x96, 0x46),
            Color.FromRgb(0x00, 0x00, 0xFF), Color.FromRgb(0x80, 0x00, 0x80));
    }

    public class SpreadTheme
    {
        public SpreadTheme(string name, ThemeColor colors, string headingFontName, string bodyFontName)
        {
            Name = name;
            Colors = colors;
            HeadingFontName = headingFontName;
            BodyFontName = bodyFontName;
        }

        public string Name { get; private set; }

        public ThemeColor Colors { get; private set; }

        public string HeadingFontName { get; private set; }

        public string BodyFontName { get; private set; }
    }

    public static class SpreadThemes
    {
        public static readonly SpreadTheme Office = new SpreadTheme("Office", ThemeColors.Office, "Cambria", "Calibri");
    }
}
