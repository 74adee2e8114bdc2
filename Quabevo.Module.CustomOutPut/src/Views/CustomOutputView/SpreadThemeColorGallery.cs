/*
 * A ribbon color gallery that follows the theme colors of the editing context's current spread and
 * reports the user's pick either as a color value or as a theme color name. The constructor
 * subscribes to current spread changes and fixes a ten-column custom theme grid whose tints come
 * from ThemeColorsManager. Spread switches and CurrentTheme or CurrentThemeColor changes only set
 * a dirty flag. The ThemeColorsSource binding is rebuilt later, and only when the gallery becomes
 * visible while that flag is set. GetSelectedColor turns the selection category and index into a
 * Color, null, or a name such as "Accent 1 0".
 */
namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Fluent;
    using Quabevo.Module.CustomOutPut.Common;

    public class SpreadThemeColorGallery : ColorGallery
    {
        /// <summary>
        /// The spread whose PropertyChanged this gallery listens to, kept so the handler can be
        /// detached when another spread replaces it.
        /// </summary>
        private CurrentSpread _currentSpreadItem = null;

        /// <summary>
        /// Starts true so that the first time the gallery is shown the binding is built.
        /// </summary>
        private bool _isThemeColorSourceDirty = true;

        public SpreadThemeColorGallery()
        {
            // Keeps _currentSpreadItem and the dirty flag in step with the current spread; the
            // binding itself is not touched here.
            EditingContext.Instance.Items.Subscribe<CurrentSpread>(OnCurrentSpreadChanged);
            // Grid layout and tint values are set up before any template is applied, so index
            // arithmetic in the name helpers can rely on Columns.
            this.CustomThemeColors();

            // Theme color binding waits until the gallery is shown, which avoids rebinding on
            // every change while it is hidden.
            this.IsVisibleChanged += SpreadThemeColorGallery_IsVisibleChanged;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each template part is looked up by name and relabelled from resources; a missing
            // part is skipped without error.
            Fluent.MenuItem _automaticColor = this.GetTemplateChild("PART_AutomaticColor") as Fluent.MenuItem;
            if (_automaticColor != null)
            {
                _automaticColor.Header = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.ColorGallery_Automatic;
            }

            Fluent.MenuItem _themeColorsSeparator = this.GetTemplateChild("themeColorsSeparator") as Fluent.MenuItem;
            if (_themeColorsSeparator != null)
            {
                _themeColorsSeparator.Header = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.ColorGallery_ThemeColors;
            }

            Fluent.MenuItem _noColor = this.GetTemplateChild("PART_NoColor") as Fluent.MenuItem;
            if (_noColor != null)
            {
                _noColor.Header = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.ColorGallery_NoColor;
            }

            Fluent.MenuItem _moreColors = this.GetTemplateChild("PART_MoreColors") as Fluent.MenuItem;
            if (_moreColors != null)
            {
                _moreColors.Header = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.ColorGallery_MoreColors;
            }

            Fluent.MenuItem _standardColorsSeparator = this.GetTemplateChild("standardColorsSeparator") as Fluent.MenuItem;
            if (_standardColorsSeparator != null)
            {
                _standardColorsSeparator.Header = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.ColorGallery_StandardColors;
            }
        }

        private void SpreadThemeColorGallery_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                // Reads the current spread from the editing context at show time rather than
                // relying on _currentSpreadItem.
                CurrentSpread spread = EditingContext.Instance.Items.GetValue<CurrentSpread>();
                this.UpdateThemeColorSource(spread);
            }
        }

        private void OnCurrentSpreadChanged(ContextItem item)
        {
            if (_currentSpreadItem != null)
            {
                // Detaching first stops a previously current spread from still marking this
                // gallery dirty.
                _currentSpreadItem.PropertyChanged -= this._currentSpreadItem_PropertyChanged;
            }
            // An item that is not a CurrentSpread leaves the field null, but the flag is still
            // set.
            _currentSpreadItem = item as CurrentSpread;
            if (_currentSpreadItem != null)
            {
                _currentSpreadItem.PropertyChanged += this._currentSpreadItem_PropertyChanged;
            }
            _isThemeColorSourceDirty = true;
        }

        private void _currentSpreadItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes do not affect the theme colors shown, so the binding is kept.
            if (e.PropertyName == "CurrentTheme" || e.PropertyName == "CurrentThemeColor")
            {
                _isThemeColorSourceDirty = true;
            }
        }

        private void UpdateThemeColorSource(CurrentSpread currentSpreadItem)
        {
            // With no spread or no Spread instance the flag stays set, so the rebuild is retried
            // on the next show.
            if (currentSpreadItem != null && currentSpreadItem.Spread != null)
            {
                if (_isThemeColorSourceDirty)
                {
                    try
                    {
                        Binding binding = new Binding("CurrentThemeColor");
                        binding.Source = currentSpreadItem;
                        binding.Converter = new ThemeColorToArrayConverter();
                        // False asks the converter for the 10 colors without the hyperlink
                        // entries, one per grid column.
                        binding.ConverterParameter = false;
                        BindingOperations.SetBinding(this, ColorGallery.ThemeColorsSourceProperty, binding);
                    }
                    finally
                    {
                        // Cleared in finally, so a failing SetBinding is not retried until the
                        // spread or its theme changes again.
                        _isThemeColorSourceDirty = false;
                    }
                }
            }
        }

        /// <summary>
        /// Standard colors return the Color, theme cells return a name string, NoColor returns
        /// null, and AutomaticColor is returned for the automatic category and any unknown one.
        /// </summary>
        public object GetSelectedColor()
        {
            switch (this.SelectedColorCategory)
            {
                case SelectedColorCategory.StandardColor:
                    return this.SelectedColor;

                case SelectedColorCategory.ThemeColor:
                    return this.GetGradientThemeColorName(this.SelectedColorIndex, false);

                case SelectedColorCategory.ThemeColorTint:
                    return this.GetGradientThemeColorName(this.SelectedColorIndex, true);

                case SelectedColorCategory.NoColor:
                    return null;

                case SelectedColorCategory.AutomaticColor:
                    return this.AutomaticColor;

                default:
                    return this.AutomaticColor;
            }
        }

        /// <summary>
        /// Get tinted theme color name.
        /// </summary>
        /// <param name="selectedIndex">indecate the selected color index in the color gallery.</param>
        /// <param name="gradient">indicates whether theme color contain gradient color.</param>
        /// <returns>tinted theme color name.</returns>
        private string GetGradientThemeColorName(int selectedIndex, bool gradient)
        {
            // Example with Columns 10: index 24 gives pos 4, "Accent 1"; with gradient the tint at
            // row 2, column 4 is appended as "Accent 1 <tint>", otherwise "Accent 1 0".
            string ColorName = this.GetColorNamePre(selectedIndex);
            if (gradient)
            {
                int tintValue = this.GetThemeColorGradientTintValue(selectedIndex);
                ColorName += " " + tintValue;
            }
            else
            {
                ColorName += " 0";
            }

            return ColorName;
        }

        private string GetColorNamePre(int selectedIndex)
        {
            // The column within a row selects the theme color; names follow the order of the
            // converter's color array, and a column past 9 yields an empty prefix.
            int pos = selectedIndex % Columns;
            if (pos == 0)
            {
                return "Background 1";
            }
            else if (pos == 1)
            {
                return "Text 1";
            }
            else if (pos == 2)
            {
                return "Background 2";
            }
            else if (pos == 3)
            {
                return "Text 2";
            }
            else if (pos == 4)
            {
                return "Accent 1";
            }
            else if (pos == 5)
            {
                return "Accent 2";
            }
            else if (pos == 6)
            {
                return "Accent 3";
            }
            else if (pos == 7)
            {
                return "Accent 4";
            }
            else if (pos == 8)
            {
                return "Accent 5";
            }
            else if (pos == 9)
            {
                return "Accent 6";
            }
            else
            {
                return string.Empty;
            }
        }

        private int GetThemeColorGradientTintValue(int index)
        {
            int[,] themeColorTintValues = ThemeColorsManager.Instance.ThemeColorTintValues;
            // Row is the tint level and column the theme color; an index outside the table's
            // bounds makes GetValue throw IndexOutOfRangeException.
            int selectedRow = index / this.Columns;
            int selectedColumn = index % this.Columns;
            int value = (int)themeColorTintValues.GetValue(selectedRow, selectedColumn);
            return value;
        }

        private void CustomThemeColors()
        {
            Mode = ColorGalleryMode.CustomTheme;
            StandardColorGridRows = 0;
            ThemeColorGridRows = 5;
            Columns = 10;
            UseCustomTints = true;

            // The manager's table is row-major, one row per tint level, so it is transposed into
            // one list per column; for example a 5-row, 10-column table becomes 10 lists of 5
            // tints.
            int[,] themeColorTintValues = ThemeColorsManager.Instance.ThemeColorTintValues;
            int themeColorRows = themeColorTintValues.GetLength(0);
            int themeColorColumns = themeColorTintValues.GetLength(1);

            List<List<int>> customThemeColorTintValues = new List<List<int>>();
            for (int column = 0; column < themeColorColumns; column++)
            {
                List<int> tintValues = new List<int>();
                for (int row = 0; row < themeColorRows; row++)
                {
                    tintValues.Add((int)themeColorTintValues.GetValue(row, column));
                }

                customThemeColorTintValues.Add(tintValues);
            }

            for (int index = 0; index < customThemeColorTintValues.Count; index++)
            {
                List<int> tintValues = customThemeColorTintValues[index];
                // The list position is the column index, so each grid column gets the tint values
                // of its own theme color.
                SetTintThemeColorTintValues(index, tintValues.ToArray());
            }
        }
    }
}
