/*
 * Provides one shared, lazily built list of theme color entries for the spreadsheet, with lookup
 * by name and generation of unused custom names. Instance creates the manager on first read.
 * ThemeColors builds its collection on first read by reflecting over the public static fields of
 * ThemeColors and wrapping each ThemeColor whose name ThemesManager.GetThemeNameResource resolves.
 * Because that method returns null for every name, the built-in pass adds no items. The indexer
 * and GetCustomThemeColors both go through ThemeColors, so either one triggers the build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Reflection;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.Design.Properties;
using Fluent;
using System.Windows;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// Gets the ThemeColors for the <see cref="T:GrapeCity.Windows.SpreadSheet.UI.GcSpreadSheet"/>.
    /// </summary>
    /// <remarks>Provides an instance of <see cref="ThemeColorItem"/>.</remarks>
    public class ThemeColorsManager
    {
        /// <summary>
        /// Returns static instance.
        /// </summary>
        public static ThemeColorsManager Instance
        {
            get
            {
                // The single instance is created on the first read and returned on every later
                // read.
                if (_instance == null)
                {
                    _instance = new ThemeColorsManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Returns collection of ThemeColors.
        /// </summary>
        public ObservableCollection<ThemeColorItem> ThemeColors
        {
            get
            {
                // The collection is built on first access only; the same object is returned
                // afterwards, so items added through it are seen by every later reader.
                if (_themeColors == null)
                {
                    this.InitAllThemeColors();
                }
                return _themeColors;
            }
        }

        /// <summary>
        /// Gets the theme color item with the specified theme name.
        /// </summary>
        public ThemeColorItem this[string name]
        {
            get
            {
                // Linear search with case-sensitive string.Equals; the first match wins, and null
                // is returned when nothing matches or the list is empty.
                foreach (ThemeColorItem item in this.ThemeColors)
                {
                    if (item.Name.Equals(name))
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the theme color tint values.
        /// </summary>
        public int[,] ThemeColorTintValues
        {
            get
            {
                // A new five-by-ten array is built on every read, so a caller that changes an
                // element does not affect other callers.
                return new int[,]{
                    {-5, 50, -10, 80, 80, 80, 80, 80, 80, 80},
                    {-15, 35, -25, 60, 60, 60, 60, 60, 60, 60},
                    {-25, 25, -50, 40, 40, 40, 40, 40, 40, 40},
                    {-35, 15, -75,-25,-25,-25,-25,-25,-25,-25},
                    {-50,  5, -90,-50,-50,-50,-50,-50,-50,-50}
            };
            }
        }

        /// <summary>
        /// Initializes the theme colors.
        /// </summary>
        private void InitAllThemeColors()
        {
            _themeColors = new ObservableCollection<ThemeColorItem>();
            FieldInfo[] fields = typeof(ThemeColors).GetFields(BindingFlags.Static | BindingFlags.Public);

            foreach (FieldInfo fi in fields)
            {
                // The 'as' cast yields null for public static fields that are not ThemeColor, and
                // those are skipped.
                ThemeColor tc = fi.GetValue(null) as ThemeColor;
                if (tc != null)
                {
                    // GetThemeNameResource returns null, so the empty-name test below always fails
                    // here and no item is added.
                    string themeName = ThemesManager.GetThemeNameResource(tc.Name);
                    if (!string.IsNullOrEmpty(themeName))
                    {
                        _themeColors.Add(new ThemeColorItem(themeName, tc, ThemeColorsManager.CATEGORY_BUILTIN));
                    }
                }
            }
        }

        internal string GenerateCustomThemeColorName()
        {
            ThemeColorItem[] customThemeColors = this.GetCustomThemeColors();

            // Returns the smallest positive number not yet used. Example: with custom items named
            // prefix plus "1" and prefix plus "2", the result is prefix plus "3"; with only prefix
            // plus "2" present, the gap is reused and the result is prefix plus "1".
            for (int i = 1; i < int.MaxValue; i++)
            {
                string name = ThemeColorsManager.CUSTOMNAME_PREFIX + i;
                bool exist = false;
                for (int j = 0; j < customThemeColors.Length; j++)
                {
                    if (customThemeColors[j].Name.Equals(name))
                    {
                        exist = true;
                    }
                }

                if (!exist)
                {
                    return name;
                }
            }

            // Reached only if every numbered name up to int.MaxValue - 1 is already taken.
            return "default";
        }

        private ThemeColorItem[] GetCustomThemeColors()
        {
            List<ThemeColorItem> colors = new List<ThemeColorItem>();
            // This reads through the ThemeColors property, so the list is built if it has not
            // been read before GenerateCustomThemeColorName is called.
            foreach (ThemeColorItem item in this.ThemeColors)
            {
                // Category is compared by string value, so only items created with CATEGORY_CUSTOM
                // count as custom.
                if (item.Category.Equals(ThemeColorsManager.CATEGORY_CUSTOM))
                {
                    colors.Add(item);
                }
            }
            return colors.ToArray();
        }

        internal void CustomColorGallery(ColorGallery colorGallery)
        {
        }

        private ObservableCollection<ThemeColorItem> _themeColors = null;

        /// <summary>
        /// The category and prefix strings come from the spreadsheet design resources, the same
        /// ones the font and theme managers read.
        /// </summary>
        internal static readonly string CATEGORY_BUILTIN = Resources.BuiltInCategory;

        internal static readonly string CATEGORY_CUSTOM = Resources.CustomCategory;

        internal static readonly string CUSTOMNAME_PREFIX = Resources.CustomNamePrefix;

        private static ThemeColorsManager _instance = null;
    }
}
