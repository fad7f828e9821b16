/*
 * Platform-invoke declarations for functions in user32.dll and kernel32.dll. They are internal, so
 * only this assembly can call them.
 */
using System;
using System.Runtime.InteropServices;

namespace Rentano.Utils.Helpers
{
    /// <summary>
    /// Funkcje Windows API wołane przez klasy pomocnicze
    /// </summary>
    internal static class HelpersNativeMethods
    {
        [DllImport("user32.dll")]
        internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        internal static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        [DllImport("user32.dll")]
        internal static extern IntPtr SendMessage(IntPtr hWnd, uint msg, int wParam, uint lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        internal static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// GetProcAddress exists only in an ANSI form, so CharSet.Ansi marshals procName to the
        /// single-byte string it expects.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        internal static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
    }
}
