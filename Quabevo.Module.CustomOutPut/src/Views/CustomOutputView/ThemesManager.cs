/*
 * Keeps one shared, lazily built list of spreadsheet themes and owns GetThemeNameResource, which
 * the color and font managers also call to name their built-in entries. InitAllThemes wraps each
 * SpreadTheme found in the public static fields of SpreadThemes in a ThemeItem under the built-in
 * category. It keeps only themes whose resolved name is non-empty; since GetThemeNameResource
 * returns null, none are kept. GenerateCustomThemeName picks the smallest unused numbered custom
 * name, and its helper reads _themes directly, so Themes must be read first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Reflection;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.Design.Properties;


namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// Manage Themes for the <see cref="T:GrapeCity.Windows.SpreadSheet.UI.GcSpreadSheet"/>.
    /// </summary>
    /// <remarks>Provides an instance of <see cref="ThemeItem"/>.</remarks>
    public class ThemesManager
    {
        /// <summary>
        /// Compared by value against ThemeItem.Category to tell built-in items from custom ones.
        /// </summary>
        internal static readonly string CATEGORY_BUILTIN = Resources.BuiltInCategory;

        internal static readonly string CATEGORY_CUSTOM = Resources.CustomCategory;

        internal static readonly string CUSTOMNAME_PREFIX = Resources.CustomNamePrefix;

        /// <summary>
        /// Stays null until Themes is first read.
        /// </summary>
        private ObservableCollection<ThemeItem> _themes = null;

        private static ThemesManager _instance = null;

        /// <summary>
        /// Returns static instance.
        /// </summary>
        public static ThemesManager Instance
        {
            get
            {
                // The instance is created on first read and shared afterwards.
                if (_instance == null)
                {
                    _instance = new ThemesManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Returns collection of themes.
        /// </summary>
        public ObservableCollection<ThemeItem> Themes
        {
            get
            {
                // Built once on first access; the same collection is returned on every later read.
                if (_themes == null)
                {
                    this.InitAllThemes();
                }
                return _themes;
            }
        }

        /// <summary>
        /// Gets the theme item with the specified theme name.
        /// </summary>
        public ThemeItem this[string name]
        {
            get
            {
                // First item whose name matches exactly (case-sensitive), or null if none does.
                foreach (ThemeItem item in this.Themes)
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
        /// Initializes the themes.
        /// </summary>
        private void InitAllThemes()
        {
            _themes = new ObservableCollection<ThemeItem>();
            // Every public static field is read; values that are not SpreadTheme are dropped by
            // the cast below.
            FieldInfo[] fields = typeof(SpreadThemes).GetFields(BindingFlags.Static | BindingFlags.Public);

            foreach (FieldInfo fi in fields)
            {
                SpreadTheme spreadTheme = fi.GetValue(null) as SpreadTheme;
                if (spreadTheme != null)
                {
                    string themeName = GetThemeNameResource(spreadTheme.Name);
                    if (!string.IsNullOrEmpty(themeName))
                    {
                        // Unlike the font manager, the whole SpreadTheme is kept in the item.
                        _themes.Add(new ThemeItem(themeName, spreadTheme, ThemesManager.CATEGORY_BUILTIN));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the theme name resource; no names are provided, so this is always null.
        /// </summary>
        /// <param name="themeName">Specified theme name.</param>
        internal static string GetThemeNameResource(string themeName)
        {
            // All three managers pass their built-in entries through this method, and an entry is
            // added only when the result is non-empty.
            return null;
        }

        internal string GenerateCustomThemeName()
        {
            ThemeItem[] customThemes = this.GetCustomThemes();

            // Example: with custom themes named prefix plus "1" and prefix plus "3", i=1 is taken,
            // so prefix plus "2" is returned.
            for (int i = 1; i < int.MaxValue; i++)
            {
                string name = ThemesManager.CUSTOMNAME_PREFIX + i;
                bool exist = false;
                for (int j = 0; j < customThemes.Length; j++)
                {
                    if (customThemes[j].Name.Equals(name))
                    {
                        exist = true;
                    }
                }

                if (!exist)
                {
                    return name;
                }
            }

            // Reached only if every numbered name up to int.MaxValue - 1 is taken.
            return "default";
        }

        private ThemeItem[] GetCustomThemes()
        {
            List<ThemeItem> customThemes = new List<ThemeItem>();
            // This uses the field directly, so it relies on Themes having been read earlier.
            foreach (ThemeItem item in this._themes)
            {
                if (item.Category.Equals(ThemesManager.CATEGORY_CUSTOM))
                {
                    customThemes.Add(item);
                }
            }
            return customThemes.ToArray();
        }
    }
}
