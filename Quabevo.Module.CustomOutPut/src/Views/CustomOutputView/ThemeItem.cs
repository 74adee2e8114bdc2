using System.Windows;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// Defines a theme item.
    /// </summary>
    /// <remarks>Item for use with <see cref="ThemesManager"/>.</remarks>
    public class ThemeItem
    {
        /// <summary>
        /// Instantiate a new instance of this class with the specified settings.
        /// </summary>
        /// <param name="name">The name of the theme.</param>
        /// <param name="theme">Settings for the theme.</param>
        /// <param name="category">The Category of the theme.</param>
        public ThemeItem(string name, SpreadTheme theme, string category)
        {
            this.Name = name;
            this.Theme = theme;
            this.Category = category;
        }

        /// <summary>
        /// Gets or sets the name of the theme. <seealso cref="SpreadTheme.Name"/>
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the settings for the theme.<seealso cref="SpreadTheme"/>
        /// </summary>
        public SpreadTheme Theme { get; set; }

        /// <summary>
        /// Gets or sets the Category of the theme.
        /// </summary>
        public string Category { get; set; }


        /// <summary>
        /// Determines whether the specified ThemeItem is equal to this instance.
        /// </summary>
        /// <param name="obj">Specified ThemeItem instance.</param>
        /// <returns>
        ///   <c>true</c> if equals.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ThemeItem))
            {
                return false;
            }
            ThemeItem item = obj as ThemeItem;
            // The argument's Name is dereferenced, so a stored item with a null name throws here
            // instead of comparing as unequal.
            return item.Name.Equals(this.Name);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="GetHashCode"/>
        ///  is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="ThemeItem"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash comes from object identity, not from Name, so it does not agree with
            // Equals.
            return base.GetHashCode();
        }
    }
}
