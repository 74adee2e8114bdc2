namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    using System;
    using System.Linq;
    using System.Windows.Media;

    using GrapeCity.Windows.SpreadSheet.Data;

    // <summary>
    // ThemeColorConverterBase is a base class converter from theme color element to theme color values.
    // </summary>
    public abstract class ThemeColorConverterBase
    {
        /// <summary>
        /// Convert theme color element to theme color values array.
        /// </summary>
        /// <param name="themeColor">theme color element.</param>
        /// <param name="integrated">convert to color array in standard way.</param>
        /// <returns>theme color values array.</returns>
        protected Color[] GetThemeColorsArray(ThemeColor themeColor, bool integrated)
        {
            // The order Background 1, Text 1, Background 2, Text 2, Accent 1 to 6 must match the
            // names in GetColorNamePre, so that a grid column and its reported name refer to the
            // same colour.
            Color[] colors;

            // The integrated form adds Hyperlink and FollowedHyperlink at indexes 10 and 11,
            // giving 12 entries. The default form stops at the 10 grid colours.
            if (integrated)
            {
                colors = new Color[12];
                colors[0] = themeColor.BackgroundColor1;
                colors[1] = themeColor.TextColor1;
                colors[2] = themeColor.BackgroundColor2;
                colors[3] = themeColor.TextColor2;
                colors[4] = themeColor.Accent1;
                colors[5] = themeColor.Accent2;
                colors[6] = themeColor.Accent3;
                colors[7] = themeColor.Accent4;
                colors[8] = themeColor.Accent5;
                colors[9] = themeColor.Accent6;
                colors[10] = themeColor.Hyperlink;
                colors[11] = themeColor.FollowedHyperlink;
                return colors;
            }

            colors = new Color[10];
            colors[0] = themeColor.BackgroundColor1;
            colors[1] = themeColor.TextColor1;
            colors[2] = themeColor.BackgroundColor2;
            colors[3] = themeColor.TextColor2;
            colors[4] = themeColor.Accent1;
            colors[5] = themeColor.Accent2;
            colors[6] = themeColor.Accent3;
            colors[7] = themeColor.Accent4;
            colors[8] = themeColor.Accent5;
            colors[9] = themeColor.Accent6;
            return colors;
        }
    }
}
