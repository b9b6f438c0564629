using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace TextEditerControl
{
    /// <summary>
    /// The system caret, kept at the managed caret's place so that Windows (on-screen keyboard,
    /// accessibility tools, the IME) knows where typing goes.
    /// </summary>
    internal static class Win32
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool CreateCaret(IntPtr hWnd, IntPtr hBitmap, int nWidth, int nHeight);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetCaretPos(int x, int y);

        [DllImport("user32.dll", EntryPoint = "DestroyCaret")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool NativeDestroyCaret();

        /// <summary>
        /// Creates a solid system caret for the window that holds the owner. Returns false when the
        /// owner is not in a window.
        /// </summary>
        public static bool CreateCaret(Visual owner, Size size)
        {
            HwndSource source = PresentationSource.FromVisual(owner) as HwndSource;
            if (source == null)
            {
                return false;
            }
            // The size is in device-independent units. It is scaled to the window's pixels and
            // rounded up. Example: 1 x 16 at 150% gives a 2 x 24 caret.
            Vector device = source.CompositionTarget.TransformToDevice.Transform(new Vector(size.Width, size.Height));
            return CreateCaret(source.Handle, IntPtr.Zero, (int)Math.Ceiling(device.X), (int)Math.Ceiling(device.Y));
        }

        public static void SetCaretPosition(Visual owner, Point position)
        {
            HwndSource source = PresentationSource.FromVisual(owner) as HwndSource;
            if (source != null)
            {
                Point device = ToDevice(owner, source, position);
                // SetCaretPos takes whole client pixels, so fractions are cut off.
                SetCaretPos((int)device.X, (int)device.Y);
            }
        }

        public static void DestroyCaret()
        {
            // The system caret belongs to the calling thread, so this destroys whichever caret
            // that thread created.
            NativeDestroyCaret();
        }

        internal static Point ToDevice(Visual owner, HwndSource source, Point position)
        {
            // Going through the root visual includes the editor's transforms, such as the scale
            // from SetScale. The result is in the window's client-area device pixels.
            Point inRoot = owner.TransformToAncestor(source.RootVisual).Transform(position);
            return source.CompositionTarget.TransformToDevice.Transform(inRoot);
        }
    }
}
