using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace TextEditerControl
{
    /// <summary>
    /// Lets an input method (Chinese, Japanese…) type into the editor and places its composition
    /// window at the caret.
    /// </summary>
    public class ImeSupport
    {
        private readonly TextEditor editor;

        [StructLayout(LayoutKind.Sequential)]
        private struct CompositionForm
        {
            public int dwStyle;
            public int x;
            public int y;
            public int left, top, right, bottom;
        }

        private const int CFS_POINT = 0x0002;

        [DllImport("imm32.dll")]
        private static extern IntPtr ImmGetContext(IntPtr hWnd);

        [DllImport("imm32.dll")]
        private static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr hIMC);

        [DllImport("imm32.dll")]
        private static extern bool ImmSetCompositionWindow(IntPtr hIMC, ref CompositionForm form);

        public ImeSupport(TextEditor editor)
        {
            this.editor = editor;
            // Turns on input-method input for the editor element, so composed text arrives through
            // OnTextInput.
            InputMethod.SetIsInputMethodEnabled(editor, true);
        }

        public void UpdateCompositionWindow()
        {
            HwndSource source = PresentationSource.FromVisual(editor) as HwndSource;
            var line = editor.Document.GetLine(editor.caret.Position);
            // Without a window handle or a line under the caret there is nowhere to place the
            // window, so nothing happens.
            if (source == null || line == null)
            {
                return;
            }
            // The caret rectangle is in editor units. It is converted to device pixels of the
            // window, because the composition window is placed in window pixels.
            Rect caret = line.CalcCaretRectangle(editor.caret.Position);
            Point device = Win32.ToDevice(editor, source, caret.Location);
            IntPtr context = ImmGetContext(source.Handle);
            if (context != IntPtr.Zero)
            {
                // CFS_POINT places the window's top-left corner at x, y. The rectangle fields stay
                // zero and are not used.
                var form = new CompositionForm { dwStyle = CFS_POINT, x = (int)device.X, y = (int)device.Y };
                ImmSetCompositionWindow(context, ref form);
                // Every context taken here is released on the same window handle it came from.
                ImmReleaseContext(source.Handle, context);
            }
        }
    }
}
