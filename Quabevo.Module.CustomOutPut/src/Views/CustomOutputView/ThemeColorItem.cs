using System;
using System.Windows;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// Defines a theme color item.
    /// </summary>
    /// <remarks>Item for use with <see cref="ThemeColorsManager"/>.</remarks>
    public class ThemeColorItem
    {
        /// <summary>
        /// Instantiate a new instance of this class with the specified settings.
        /// </summary>
        /// <param name="name">The name of the theme colors.</param>
        /// <param name="colors">The settings for the theme colors.</param>
        /// <param name="category">The category of the theme colors.</param>
        public ThemeColorItem(string name, ThemeColor colors, string category)
        {
            this.Name = name;
            this.Colors = colors;
            this.Category = category;
        }

        /// <summary>
        /// Gets or sets the name of the theme colors.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the settings for the theme colors.
        /// </summary>
        public ThemeColor Colors { get; set; }

        /// <summary>
        /// Gets or sets the category of the theme colors.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Determines whether the specified ThemeColorItem is equal to this instance.
        /// </summary>
        /// <param name="obj">Specified ThemeColorItem instance.</param>
        /// <returns>
        ///   <c>true</c> if equals.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ThemeColorItem))
            {
                return false;
            }
            // Equality compares only Name, so two items with different colors but the same name
            // are equal. Name must not be null on the left side.
            return this.Name.Equals((obj as ThemeColorItem).Name);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="GetHashCode"/>
        ///  is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="ThemeColorItem"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is based on identity, so items that are equal by name can still have
            // different hashes.
            return base.GetHashCode();
        }
    }
}
