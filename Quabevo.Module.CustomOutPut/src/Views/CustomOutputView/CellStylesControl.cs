using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// Draws one cell border line for the previews of the format-cells dialog.
    /// </summary>
    public static class CellStylesControl
    {
        /// <summary>
        /// The edge of the bounds a line is drawn on.
        /// </summary>
        public enum BorderType
        {
            Left,
            Top,
            Right,
            Bottom
        }

        /// <summary>
        /// A line along the given edge of bounds, in the colour, thickness and dash of borderLine.
        /// The neighbouring lines (for corner joins) are accepted as the preview passes them; the
        /// line is drawn across the whole edge.
        /// </summary>
        public static UIElement BuildBorderLine(Rect bounds, BorderLine borderLine, BorderType type,
            BorderLine previousStart, BorderLine nextStart, BorderLine previousEnd, BorderLine nextEnd,
            BorderLine startCross, BorderLine endCross)
        {
            var thickness = GetThickness(borderLine.Style);
            var line = new Line
            {
                Stroke = new SolidColorBrush(borderLine.Color),
                StrokeThickness = thickness,
                StrokeDashArray = GetDashArray(borderLine.Style),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                SnapsToDevicePixels = true
            };
            var half = thickness / 2.0;
            switch (type)
            {
                case BorderType.Left:
                    line.X1 = line.X2 = bounds.Left + half;
                    line.Y1 = bounds.Top;
                    line.Y2 = bounds.Bottom;
                    break;
                case BorderType.Top:
                    line.Y1 = line.Y2 = bounds.Top + half;
                    line.X1 = bounds.Left;
                    line.X2 = bounds.Right;
                    break;
                case BorderType.Right:
                    line.X1 = line.X2 = bounds.Right - half;
                    line.Y1 = bounds.Top;
                    line.Y2 = bounds.Bottom;
                    break;
                default:
                    line.Y1 = line.Y2 = bounds.Bottom - half;
                    line.X1 = bounds.Left;
                    line.X2 = bounds.Right;
                    break;
            }
            return line;
        }

        private static double GetThickness(BorderLineStyle style)
        {
            switch (style)
            {
                case BorderLineStyle.Medium:
                case BorderLineStyle.MediumDashed:
                case BorderLineStyle.MediumDashDot:
                case BorderLineStyle.MediumDashDotDot:
                case BorderLineStyle.SlantedDashDot:
                    return 2;
                case BorderLineStyle.Thick:
                case BorderLineStyle.Double:
                    return 3;
                default:
                    return 1;
            }
        }

        private static DoubleCollection GetDashArray(BorderLineStyle style)
        {
            switch (style)
            {
                case BorderLineStyle.Dashed:
                case BorderLineStyle.MediumDashed:
                    return new DoubleCollection { 3, 1 };
                case BorderLineStyle.Dotted:
                case BorderLineStyle.Hair:
                    return new DoubleCollection { 1, 1 };
                case BorderLineStyle.DashDot:
                case BorderLineStyle.MediumDashDot:
                case BorderLineStyle.SlantedDashDot:
                    return new DoubleCollection { 3, 1, 1, 1 };
                case BorderLineStyle.DashDotDot:
                case BorderLineStyle.MediumDashDotDot:
                    return new DoubleCollection { 3, 1, 1, 1, 1, 1 };
                default:
                    return null;
            }
        }
    }
}
