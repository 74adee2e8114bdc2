/*
 * Holds a border line's style together with a color, given either as a fixed Color or as a theme
 * color name. Setting one form of color through its property resets the other, so only one of them
 * is in effect after a property write.
 */
using GrapeCity.Windows.SpreadSheet.Data;
using System.Windows.Media;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// 边框线信息
    /// </summary>
    internal class BorderLineInfo
    {
        #region private fields

        private BorderLineStyle _lineStyle;
        private Color _lineColor;
        private string _lineThemeColor;

        #endregion

        #region constructors

        public BorderLineInfo()
            : this(BorderLineStyle.None, Colors.Black)
        { 
        
        }
        public BorderLineInfo(BorderLineStyle lineStyle, Color lineColor)
        {
            _lineStyle = lineStyle;
            _lineColor = lineColor;
            _lineThemeColor = null;
        }

        /// <summary>
        /// _lineColor is not assigned here and keeps the default Color value until LineColor is
        /// set.
        /// </summary>
        public BorderLineInfo(BorderLineStyle lineStyle, string lineThemeColor)
        {
            _lineStyle = lineStyle;
            _lineThemeColor = lineThemeColor;
        }

        #endregion

        #region public properties

        public BorderLineStyle LineStyle
        {
            get { return _lineStyle; }
            set { _lineStyle = value; }
        }

        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                _lineColor = value;
                // Stores an empty string here, while the Color constructor stores null, so readers
                // of LineThemeColor can meet either value when no theme color is set.
                _lineThemeColor = string.Empty;
            }
        }

        public string LineThemeColor
        {
            get { return _lineThemeColor; }
            set
            {
                _lineThemeColor = value;
                _lineColor = Colors.Transparent;

            }
        }
        #endregion
    }

}
