/*
 * Reads the screen cursor position through the Win32 GetCursorPos call and converts it into
 * coordinates relative to a given WPF visual, so callers get a mouse position even when WPF mouse
 * events are not available.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class MouseUtilities
    {
        /// <summary>
        /// Sequential layout with two 32-bit fields matches the native POINT structure that the
        /// imported functions fill by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };
        [DllImport("user32.dll")]
        private static extern Boolean GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll")]
        private static extern Boolean ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        public static Point GetMousePosition(Visual relativeTo)
        {
            var mousePosition = new Win32Point();

            GetCursorPos(ref mousePosition);

            // PointFromScreen throws an InvalidOperationException when relativeTo is not connected
            // to a presentation source, so the visual must already be shown.
            return
                relativeTo.PointFromScreen(
                    new Point(mousePosition.X, mousePosition.Y));
        }
    }
}
