/*
 * Gets the screen rectangle of a window through user32's GetWindowRect, either for a given handle
 * or for the current foreground window.
 */
using System;
using System.Runtime.InteropServices;

namespace GPS_Viewer
{
    public static class Win32Helper
    {
 
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// Uses whatever window is in the foreground when called, which need not belong to this
        /// program.
        /// </summary>
        public static RECT GetWindowRectangle()
        {
            return GetWindowRectangle(GetForegroundWindow());
        }

        public static RECT GetWindowRectangle(IntPtr hWnd)
        {
            RECT rectangle;
            GetWindowRect(hWnd, out rectangle);
            return rectangle;
        }
 
    }
}
