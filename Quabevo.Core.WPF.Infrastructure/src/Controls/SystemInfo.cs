/*
 * Gives the display's device-pixel scale factor on each axis, measured once and cached in a static
 * field for the rest of the process.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;


    public static class SystemInfo
    {
        private static Point? dpiFactors;

        private static Point? DpiFactors
        {
            get
            {
                if (!dpiFactors.HasValue)
                {
                    // A throwaway HwndSource is created only to read its TransformToDevice matrix
                    // and is disposed right after. At 144 DPI both factors come out as 1.5; at 96
                    // DPI they are 1.0.
                    using (var source = new HwndSource(new HwndSourceParameters()))
                    {
                        var m = source.CompositionTarget.TransformToDevice;
                        dpiFactors = new Point(m.M11, source.CompositionTarget.TransformToDevice.M22);
                    }
                }

                return dpiFactors;
            }
        }

        public static double DpiXFactor
        {
            get
            {
                return DpiFactors.HasValue ? DpiFactors.Value.X : 1.0;
            }
        }

        public static double DpiYFactor
        {
            get
            {
                return DpiFactors.HasValue ? DpiFactors.Value.Y : 1.0;
            }
        }
    }
}
