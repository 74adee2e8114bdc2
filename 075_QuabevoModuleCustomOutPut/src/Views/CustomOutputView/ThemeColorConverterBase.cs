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
            Color[] array;

            // The integrated form adds Hyperlink and FollowedHyperlink at indexes 10 and 11,
            // giving 12 entries. The default form stops at the 10 grid colours.
            if (integrated)
            {
                array = new Color[12];
                array[0] = themeColor.BackgroundColor1;
                array[1] = themeColor.TextColor1;
                array[2] = themeColor.BackgroundColor2;
                array[3] = themeColor.TextColor2;
                array[4] = themeColor.Accent1;
                array[5] = themeColor.Accent2;
                array[6] = themeColor.Accent3;
                array[7] = themeColor.Accent4;
                array[8] = themeColor.Accent5;
                array[9] = themeColor.Accent6;
                array[10] = themeColor.Hyperlink;
                array[11] = themeColor.FollowedHyperlink;
                return array;
            }

            array = new Color[10];
            array[0] = themeColor.BackgroundColor1;
            array[1] = themeColor.TextColor1;
            array[2] = themeColor.BackgroundColor2;
            array[3] = themeColor.TextColor2;
            array[4] = themeColor.Accent1;
            array[5] = themeColor.Accent2;
            array[6] = themeColor.Accent3;
            array[7] = themeColor.Accent4;
            array[8] = themeColor.Accent5;
            array[9] = themeColor.Accent6;
            return array;
        }
    }
}
