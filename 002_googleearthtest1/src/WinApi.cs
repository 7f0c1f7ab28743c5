using System;
using System.Runtime.InteropServices;

namespace google_earth_test1
{
    /// <summary>
    /// user32 calls used by the buttons. FindWindow goes through FindWindowEx with no parent and no
    /// child-after, which searches the top-level windows just the same, since Mono's user32 has
    /// only FindWindowExW.
    /// </summary>
    public static class WinApi
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        public static IntPtr FindWindow(string lpClassName, string lpWindowName)
        {
            return FindWindowEx(IntPtr.Zero, IntPtr.Zero, lpClassName, lpWindowName);
        }
    }
}
