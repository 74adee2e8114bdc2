using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// Defines a theme font item.
    /// </summary>
    /// <remarks>Item for use with <see cref="ThemeFontsManager"/>.</remarks>
    public class ThemeFontItem
    {
        /// <summary>
        /// Instantiate a new instance of this class with the specified settings.
        /// </summary>
        /// <param name="name">The name of the theme fonts.</param>
        /// <param name="headingFontName">The name of heading font.</param>
        /// <param name="bodyFontName">The name of body font.</param>
        public ThemeFontItem(string name, string headingFontName, string bodyFontName, string Category)
        {
            this.name = name;
            this.headingFontName = headingFontName;
            this.bodyFontName = bodyFontName;
            this.Category = Category;
        }

        /// <summary>
        /// Gets or sets the name of this item.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the heading font for this item.
        /// </summary>
        public string HeadingFontName
        {
            get
            {
                return this.headingFontName;
            }
            set
            {
                this.headingFontName = value;
                // Setting the name clears the cached family so the next read builds it again from
                // the new name.
                this.headingFontFamily = null;
            }
        }

        /// <summary>
        /// Returns the heading font family from heading font name.
        /// </summary>
        public FontFamily HeadingFontFamily
        {
            get
            {
                if (this.headingFontFamily == null)
                {
                    // A name that cannot be parsed leaves the family null, so callers must handle
                    // null. A null name is not guarded here the way the body font name is.
                    try
                    {
                        this.headingFontFamily = new FontFamily(this.headingFontName);
                    }
                    catch
                    {
                    }
                }
                return this.headingFontFamily;
            }
        }

        /// <summary>
        /// Gets or sets the name of the body font for this item.
        /// </summary>
        public string BodyFontName
        {
            get
            {
                return this.bodyFontName;
            }
            set
            {
                this.bodyFontName = value;
                // Clearing the cache here keeps BodyFontFamily in step with BodyFontName.
                this.bodyFontFamily = null;
            }
        }

        /// <summary>
        /// Returns the body font family from body font name.
        /// </summary>
        public FontFamily BodyFontFamily
        {
            get
            {
                // An empty or null body font name gives a null family instead of an attempt to
                // build one.
                if (this.bodyFontFamily == null && !string.IsNullOrEmpty(this.bodyFontName))
                {
                    try
                    {
                        this.bodyFontFamily = new FontFamily(this.bodyFontName);
                    }
                    catch
                    {
                    }
                }
                return this.bodyFontFamily;
            }
        }

        public string Category { get; set; }
        /// <summary>
        /// Determines whether the specified ThemeFontItem is equal to this instance.
        /// </summary>
        /// <param name="obj">Specified ThemeFontItem instance.</param>
        /// <returns>
        ///   <c>true</c> if equals.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ThemeFontItem))
            {
                return false;
            }
            ThemeFontItem item = obj as ThemeFontItem;
            // Items are compared only by name; the fonts and the category are ignored.
            return this.name.Equals(item.name);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="GetHashCode"/>
        ///  is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="ThemeFontItem"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Identity hashing does not agree with the name-based Equals, so hashed collections
            // may not find equal items.
            return base.GetHashCode();
        }

        private string name;
        private string headingFontName;
        private string bodyFontName;
        private FontFamily headingFontFamily;
        private FontFamily bodyFontFamily;


    }
}
