/*
 * Keeps one shared, lazily built list of theme font entries for the spreadsheet. On first read of
 * ThemeFonts, it copies the heading and body font names of each SpreadTheme found in the public
 * static fields of SpreadThemes into a ThemeFontItem. Entry names come from
 * ThemesManager.GetThemeNameResource, which returns null, so no built-in items are added.
 * GetCustomThemeFonts reads the backing field directly. ThemeFonts or the indexer must therefore
 * be read before GenerateCustomThemeFontName, while _themeFonts is otherwise still null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Reflection;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.Design.Properties;
using Fluent;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// Manage ThemeFonts for the <see cref="T:GrapeCity.Windows.SpreadSheet.UI.GcSpreadSheet"/>.
    /// </summary>
    /// <remarks>Provides an instance of <see cref="ThemeFontItem"/>.</remarks>
    public class ThemeFontsManager
    {
        /// <summary>
        /// Returns static instance.
        /// </summary>
        public static ThemeFontsManager Instance
        {
            get
            {
                // Created on the first read and reused for every later read.
                if (_instance == null)
                {
                    _instance = new ThemeFontsManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Returns collection of ThemeFonts.
        /// </summary>
        public ObservableCollection<ThemeFontItem> ThemeFonts
        {
            get
            {
                // Built once; later reads return the same collection, including any items callers
                // have added to it.
                if (_themeFonts == null)
                {
                    this.InitAllThemeFonts();
                }
                return _themeFonts;
            }
        }

        /// <summary>
        /// Gets the theme font item with the specified theme name.
        /// </summary>
        public ThemeFontItem this[string themeName]
        {
            get
            {
                // Case-sensitive linear search; returns the first item with that name, or null.
                foreach (ThemeFontItem item in this.ThemeFonts)
                {
                    if (item.Name.Equals(themeName))
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        internal string GenerateCustomThemeFontName()
        {
            ThemeFontItem[] customThemeFonts = this.GetCustomThemeFonts();

            // Returns the first numbered custom name not in use. Example: with prefix plus "1"
            // taken and prefix plus "2" free, the result is prefix plus "2".
            for (int i = 1; i < int.MaxValue; i++)
            {
                string name = ThemeFontsManager.CUSTOMNAME_PREFIX + i;
                bool exist = false;
                for (int j = 0; j < customThemeFonts.Length; j++)
                {
                    if (customThemeFonts[j].Name.Equals(name))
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

        private ThemeFontItem[] GetCustomThemeFonts()
        {
            List<ThemeFontItem> fonts = new List<ThemeFontItem>();
            // This reads the field rather than ThemeFonts, so nothing here triggers the initial
            // build.
            foreach (ThemeFontItem item in this._themeFonts)
            {
                if (item.Category.Equals(ThemeFontsManager.CATEGORY_CUSTOM))
                {
                    fonts.Add(item);
                }
            }
            return fonts.ToArray();

        }

        /// <summary>
        /// Initializes the theme fonts.
        /// </summary>
        private void InitAllThemeFonts()
        {
            _themeFonts = new ObservableCollection<ThemeFontItem>();
            // Reflection picks up every public static field; values that are not SpreadTheme
            // become null through the cast below and are skipped.
            FieldInfo[] fields = typeof(SpreadThemes).GetFields(BindingFlags.Static | BindingFlags.Public);

            foreach (FieldInfo fi in fields)
            {
                SpreadTheme spreadTheme = fi.GetValue(null) as SpreadTheme;
                if (spreadTheme != null)
                {
                    string themeName = ThemesManager.GetThemeNameResource(spreadTheme.Name);
                    if (!string.IsNullOrEmpty(themeName))
                    {
                        // Only the two font names and the category are kept; the SpreadTheme
                        // object itself is not stored.
                        _themeFonts.Add(new ThemeFontItem(themeName, spreadTheme.HeadingFontName, spreadTheme.BodyFontName, ThemeFontsManager.CATEGORY_BUILTIN));
                    }
                }
            }
        }

        private ObservableCollection<ThemeFontItem> _themeFonts = null;

        internal static readonly string CATEGORY_BUILTIN = Resources.BuiltInCategory;

        internal static readonly string CATEGORY_CUSTOM = Resources.CustomCategory;

        internal static readonly string CUSTOMNAME_PREFIX = Resources.CustomNamePrefix;

        private static ThemeFontsManager _instance = null;



    }

}
